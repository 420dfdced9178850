/*
 * Groups named accounts; the parameterless constructor serves JSON deserialization, and the other
 * starts the namespace with one account.
 */
namespace TotpCli.DataModel;

public class Namespace
{
    public string Name { get; set; } = "";
    public List<Account> Accounts { get; set; } = [];

    public Namespace()
    {
    }

    public Namespace(string name, string accountName, string secretKey)
    {
        Name = name;
        Accounts.Add(new Account(accountName, secretKey));
    }
}

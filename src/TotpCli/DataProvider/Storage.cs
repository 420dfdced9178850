/*
 * Keeps the whole namespace list as JSON in TotpCli/secrets.json under the user's application-data
 * folder, read entirely and rewritten entirely on each save.
 */
using System.Text.Json;
using TotpCli.DataModel;

namespace TotpCli.DataProvider;

public class Storage
{
    private readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "TotpCli", "secrets.json");

    public List<Namespace>? Read()
    {
        // A missing file gives null rather than an empty list.
        return File.Exists(path) ? JsonSerializer.Deserialize<List<Namespace>>(File.ReadAllText(path)) : null;
    }

    public void Save(List<Namespace> namespaces)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, JsonSerializer.Serialize(namespaces));
    }

    public Account? ReadAccount(string nsName, string accName)
    {
        // Null when the file, the namespace or the account is missing; the first name match wins.
        return Read()?.Find(x => x.Name == nsName)?.Accounts.Find(x => x.Name == accName);
    }
}

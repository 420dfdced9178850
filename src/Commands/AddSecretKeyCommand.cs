/*
 * Stores a secret key under a namespace and account. It reads the saved namespace list, then
 * creates the list, adds the namespace, or replaces the account's key, and writes the whole list
 * back through a new Storage instance.
 */
using CLI;
using TotpCli.DataModel;
using TotpCli.DataProvider;
using TotpCli.Utilities;

namespace TotpCli.Commands;

public static class AddSecretKeyCommand
{
    public static Command Create()
    {
        return new Command
        {
            Name = "add-secret",
            Description = "Adds new secret key for specified namespace and account",
            Handler = context =>
            {
                CommandValidator.Validate(context, ["n", "namespace", "a", "account", "s", "secretkey"], "Required params: namespace (n), account (a), secretkey (s)");

                // The handler stops with a usage message unless the short flags n, a and s are all
                // present, so nothing is read or saved.
                if (!context.HasParam("n") || !context.HasParam("a") || !context.HasParam("s"))
                {
                    Console.WriteLine("Required params: namespace (n), account (a), secretkey (s)");
                    return;
                }

                var nsArg = context.Get("namespace", "n");
                var accArg = context.Get("account", "a");
                var secretKey = context.Get("secretkey", "s");

                var storage = new Storage();
                var namespaces = storage.Read();

                // Check if there is existing configuration
                if (namespaces is null || !namespaces.Any())
                {
                    // When nothing is stored yet (null or empty), a new list is started that holds
                    // only this namespace with its single account.
                    namespaces =
                    [
                        new Namespace(nsArg, accArg, secretKey)
                    ];
                }
                else
                {
                    // Namespace names are matched exactly and case-sensitively with string
                    // equality.
                    var ns = namespaces.Find(x => x.Name == nsArg);

                    if (ns is null)
                    {
                        namespaces.Add(new Namespace(nsArg, accArg, secretKey));
                    }
                    else
                    {
                        // Removing any same-named account before adding turns this into an upsert:
                        // adding "mail" twice leaves one "mail" entry holding the newer key.
                        ns.Accounts.RemoveAll(a => a.Name == accArg);
                        ns.Accounts.Add(new Account(accArg, secretKey));
                    }
                }

                // Save gets the full list, including the namespaces this call left unchanged.
                storage.Save(namespaces);
            }
        };
    }
}

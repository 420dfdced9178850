/*
 * Prints either every stored namespace with its account count, or every account of one namespace
 * as "namespace.account", depending on whether n is given. Empty results throw ArgumentException
 * instead of printing nothing.
 */
using CLI;
using TotpCli.DataProvider;
using TotpCli.Utilities;

namespace TotpCli.Commands;

public static class ListCommand
{
    public static Command Create()
    {
        return new Command
        {
            Name = "list",
            Description = "List all available namespaces or accounts under a namespace",
            Handler = context =>
            {
                CommandValidator.Validate(context, ["n", "namespace"], "Optional param: namespace (n)");

                // Storage is read before the arguments are checked because both branches need the
                // list.
                var storage = new Storage();
                var namespaces = storage.Read();

                var nsArg = context.Get("namespace", "n");

                // An absent or blank namespace value selects the listing of all namespaces.
                if (string.IsNullOrWhiteSpace(nsArg))
                {
                    if (namespaces is null || !namespaces.Any())
                        throw new ArgumentException("There is no created namespace");

                    foreach (var nsItem in namespaces)
                    {
                        // A null Accounts list counts as zero, which prints for example "work
                        // (Number of accounts: 0)".
                        Console.WriteLine($"{nsItem.Name} (Number of accounts: {nsItem.Accounts?.Count ?? 0})");
                    }
                }
                else
                {
                    // This throws both when nothing is stored and when no namespace name matches.
                    var ns = namespaces?.Find(x => x.Name == nsArg) ?? throw new ArgumentException("Namespace not found");

                    // A namespace that exists but has no accounts throws an exception.
                    if (ns.Accounts is null || !ns.Accounts.Any())
                        throw new ArgumentException("There is no account inside namespace");

                    foreach (var acc in ns.Accounts)
                    {
                        // Each line joins the two names with a dot, for example "work.mail".
                        Console.WriteLine($"{ns.Name}.{acc.Name}");
                    }
                }

            }
        };
    }
}

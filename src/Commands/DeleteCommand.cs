/*
 * Removes one account from a namespace, or the whole namespace when no account is given, then
 * saves the remaining list. A missing namespace or account throws ArgumentException before Save
 * runs, so storage stays as it was.
 */
using CLI;
using TotpCli.DataModel;
using TotpCli.DataProvider;
using TotpCli.Utilities;

namespace TotpCli.Commands;

public static class DeleteCommand
{
    public static Command Create()
    {
        return new Command
        {
            Name = "delete",
            Description = "Deletes an account or a whole namespace",
            Handler = context =>
            {
                CommandValidator.Validate(context, ["n", "namespace", "a", "account"], "Required param: namespace (n). Optional param: account (a)");

                if (!context.HasParam("n"))
                {
                    Console.WriteLine("Required param: namespace (n). Optional param: account (a)");
                    return;
                }

                var nsArg = context.Get("namespace", "n");
                var accArg = context.Get("account", "a");

                var storage = new Storage();
                var namespaces = storage.Read();

                // This throws both when nothing is stored and when no namespace has this exact
                // name.
                var ns = namespaces?.Find(x => x.Name == nsArg) ?? throw new ArgumentException("Namespace not found");

                // An absent or whitespace-only account value selects deletion of the whole
                // namespace.
                if (!string.IsNullOrWhiteSpace(accArg))
                {
                    // A namespace whose Accounts list is null is reported as "Account not found".
                    var acc = ns.Accounts?.Find(x => x.Name == accArg) ?? throw new ArgumentException("Account not found");
                    ns.Accounts!.Remove(acc);
                }
                else
                {
                    // namespaces cannot be null here, because ns was found in it.
                    namespaces!.Remove(ns);
                }

                storage.Save(namespaces);
            }
        };
    }
}

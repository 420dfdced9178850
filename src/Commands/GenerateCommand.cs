/*
 * Looks up a stored account by namespace and account name and prints a one-time code made by
 * OtpGenerator from that account's secret key. The code length is 6 unless the l flag gives
 * another integer.
 */
using CLI;
using TotpCli.DataProvider;
using TotpCli.Utilities;

namespace TotpCli.Commands;

public static class GenerateCommand
{
    public static Command Create()
    {
        return new Command
        {
            Name = "generate",
            Description = "Generates a TOTP number for specified namespace and account",
            Handler = context =>
            {
                CommandValidator.Validate(context, ["n", "namespace", "a", "account", "l", "length"], "Required params: namespace (n), account (a). Optional param: length (l)");

                if (!context.HasParam("n") || !context.HasParam("a"))
                {
                    Console.WriteLine("Required params: namespace (n), account (a). Optional param: length (l)");
                    return;
                }

                var nsArg = context.Get("namespace", "n");
                var accArg = context.Get("account", "a");

                // This is the code length used when the l flag is not given.
                var lengthArg = 6;
                var lengthParam = context.Get("length", "l");
                // TryParse runs only when l is present: "-l 8" sets the length to 8, while "-l
                // abc" prints an error and returns before storage is opened.
                if (context.HasParam("l") && !int.TryParse(lengthParam, out lengthArg))
                {
                    Console.WriteLine("Invalid param: length (l)");
                    return;
                }

                var storage = new Storage();

                // ReadAccount returning null is turned into an ArgumentException.
                var account = storage.ReadAccount(nsArg, accArg) ?? throw new ArgumentException("Account not found");

                // Any parsed integer, including zero or a negative value, is passed to the
                // generator as it is.
                var resultOtp = OtpGenerator.Generate(account.SecretKey, lengthArg);

                Console.WriteLine(resultOtp);
            }
        };
    }
}

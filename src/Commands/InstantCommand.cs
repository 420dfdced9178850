/*
 * Prints a one-time code made directly from a secret key given on the command line, without
 * reading or writing storage. Length handling matches the generate command.
 */
using CLI;
using TotpCli.Utilities;

namespace TotpCli.Commands;

public static class InstantCommand
{
    public static Command Create()
    {
        return new Command
        {
            Name = "instant",
            Description = "Generates a TOTP number from secret key",
            Handler = context =>
            {
                CommandValidator.Validate(context, ["s", "secretkey", "l", "length"], "Required param: secretkey (s). Optional param: length (l)");

                if (!context.HasParam("s"))
                {
                    Console.WriteLine("Required param: secretkey (s). Optional param: length (l)");
                    return;
                }

                var secretKey = context.Get("secretkey", "s");

                // The code has 6 digits when the l flag is absent.
                var lengthArg = 6;
                var lengthParam = context.Get("length", "l");
                // A non-numeric length such as "abc" prints an error and returns without
                // generating a code.
                if (context.HasParam("l") && !int.TryParse(lengthParam, out lengthArg))
                {
                    Console.WriteLine("Invalid param: length (l)");
                    return;
                }

                // The secret key string is passed exactly as typed.
                var resultOtp = OtpGenerator.Generate(secretKey, lengthArg);

                Console.WriteLine(resultOtp);
            }
        };
    }
}

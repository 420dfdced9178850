/*
 * Runs the command whose name matches the first argument, passing the remaining arguments to its
 * handler.
 */
using CLI;
using TotpCli.Commands;

namespace TotpCli;

public static class Program
{
    public static int Main(string[] args)
    {
        List<Command> commands = [AddSecretKeyCommand.Create(), ListCommand.Create(), DeleteCommand.Create(), GenerateCommand.Create(), InstantCommand.Create()];
        var command = commands.Find(c => c.Name == args.FirstOrDefault());

        // A missing or unknown first argument prints each command's name and description and still
        // returns 0.
        if (command is null)
        {
            foreach (var item in commands)
            {
                Console.WriteLine($"{item.Name}: {item.Description}");
            }
            return 0;
        }

        // Only an ArgumentException becomes exit code 1 with its message printed; other exceptions
        // propagate.
        try
        {
            command.Handler(new Context(args[1..]));
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
            return 1;
        }
        return 0;
    }
}

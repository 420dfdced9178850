// Stand-in for the CLI command library: only the members that TotpCli calls.
namespace CLI;

public class Command
{
    public required string Name { get; init; }
    public required string Description { get; init; }
    public required Action<Context> Handler { get; init; }
}

public record Param(string Name, string Value);

public class Context
{
    private readonly List<Param> parameters = [];

    public Context(string[] args)
    {
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i].StartsWith('-'))
            {
                parameters.Add(new Param(args[i].TrimStart('-'), i + 1 < args.Length ? args[++i] : ""));
            }
        }
    }

    public bool HasParam(string name)
    {
        return parameters.Any(p => p.Name == name);
    }

    public string? Get(params string[] names)
    {
        return names.Select(n => parameters.Find(p => p.Name == n)?.Value).FirstOrDefault(v => v is not null);
    }

    public List<Param> GetParams()
    {
        return parameters;
    }
}

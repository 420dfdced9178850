/*
 * Drives Program.Main end to end, capturing console output and exit code for each call. The
 * constructor points XDG_CONFIG_HOME at a new temporary folder, and xUnit builds a fresh instance
 * per test, so on Unix each test starts with an empty store. Time-based tests first wait out the
 * end of a 30-second step.
 */
using System.Buffers.Binary;
using System.Security.Cryptography;
using Xunit;

namespace TotpCli.Tests;

public class ProgramTests
{
    private const string Secret = "JBFHX9CSUMMI2IFV";
    private const string RfcSecret = "GEZDGNBVGY3TQOJQGEZDGNBVGY3TQOJQ";

    public ProgramTests()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
    }

    private static (string Output, int Code) Run(params string[] args)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        var code = Program.Main(args);
        // Trimming drops the final newline from Console.WriteLine; multi-line outputs keep their
        // inner newlines.
        return (output.ToString().Trim(), code);
    }

    private static void AddAccounts()
    {
        Run("add-secret", "-n", "work", "-a", "alice", "-s", Secret);
        Run("add-secret", "-n", "work", "-a", "bob", "-s", Secret);
        Run("add-secret", "-n", "home", "-a", "carol", "-s", Secret);
    }

    private static void WaitForFreshWindow()
    {
        // Skips seconds 28 and 29 of a step, e.g. at 59 seconds past a minute it sleeps until 60,
        // so the expected value and the command's code share one counter.
        while (DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 30 > 27)
        {
            Thread.Sleep(200);
        }
    }

    [Fact]
    public void UnknownCommandListsCommandsAndHandlerErrorEndsInItsMessage()
    {
        var (output, _) = Run("nope");
        foreach (var name in new[] { "add-secret", "list", "delete", "generate", "instant" })
        {
            Assert.Contains(name + ":", output);
        }
        // On an empty store the handler throws, and Main prints the message and returns 1.
        Assert.Equal(("There is no created namespace", 1), Run("list"));
    }

    [Fact]
    public void AddSecretCreatesAddsAndReplacesAccounts()
    {
        AddAccounts();
        // Re-adding alice replaces her secret instead of adding a third account, and the expected
        // order then puts her after bob.
        Run("add-secret", "-n", "work", "-a", "alice", "-s", RfcSecret);
        Assert.Equal(("work (Number of accounts: 2)\nhome (Number of accounts: 1)", 0), Run("list"));
        Assert.Equal(("work.bob\nwork.alice", 0), Run("list", "-n", "work"));
    }

    [Fact]
    public void DeleteRemovesAnAccountOrANamespace()
    {
        AddAccounts();
        Assert.Equal(0, Run("delete", "-n", "work", "-a", "bob").Code);
        Assert.Equal(0, Run("delete", "-n", "home").Code);
        Assert.Equal(("work (Number of accounts: 1)", 0), Run("list"));
    }

    [Fact]
    public void StoreErrorsEndInTheirMessage()
    {
        // Missing parameters print usage with exit code 0, while failed lookups exit with 1.
        Assert.Equal(("Required params: namespace (n), account (a), secretkey (s)", 0), Run("add-secret", "-n", "work", "-a", "alice"));
        Assert.Equal(("Namespace not found", 1), Run("list", "-n", "work"));
        Run("add-secret", "-n", "work", "-a", "alice", "-s", Secret);
        Assert.Equal(("Namespace not found", 1), Run("delete", "-n", "home"));
        Assert.Equal(("Account not found", 1), Run("delete", "-n", "work", "-a", "bob"));
    }

    [Fact]
    public void InstantPrintsTheRfcCodeOfTheAskedLength()
    {
        WaitForFreshWindow();
        var counter = new byte[8];
        BinaryPrimitives.WriteInt64BigEndian(counter, DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30);
        // Relies on RfcSecret Base32-decoding to these same key bytes.
        var hash = HMACSHA1.HashData("12345678901234567890"u8, counter);
        // RFC 4226 truncation: the low four bits of the last hash byte pick an offset, the four
        // big-endian bytes there lose their top bit, and the remainder by 10^8 is zero-padded to
        // eight digits.
        var expected = ((BinaryPrimitives.ReadInt32BigEndian(hash.AsSpan(hash[^1] & 15)) & 0x7fffffff) % 100000000).ToString("D8");
        Assert.Equal((expected, 0), Run("instant", "-s", RfcSecret, "-l", "8"));
        // The call without -l is expected to print the last six digits, so 04567890 would become
        // 567890.
        Assert.Equal((expected[2..], 0), Run("instant", "-s", RfcSecret));
    }

    [Fact]
    public void GeneratePrintsTheCodeOfTheStoredSecret()
    {
        AddAccounts();
        Run("add-secret", "-n", "work", "-a", "alice", "-s", RfcSecret);
        WaitForFreshWindow();
        Assert.Equal(Run("instant", "-s", RfcSecret, "-l", "8"), Run("generate", "-n", "work", "-a", "alice", "-l", "8"));
    }

    [Fact]
    public void OtpErrorsEndInTheirMessage()
    {
        Assert.Equal(("Invalid param: length (l)", 0), Run("instant", "-s", Secret, "-l", "x"));
        Assert.Equal(("Required param: secretkey (s). Optional param: length (l)", 0), Run("instant", "-l", "8"));
        // Invalid Base32 is expected to reach Main as an ArgumentException.
        Assert.Equal(1, Run("instant", "-s", "not base32!").Code);
        Assert.Equal(("Account not found", 1), Run("generate", "-n", "work", "-a", "alice"));
        Assert.Equal(("Required params: namespace (n), account (a). Optional param: length (l)", 0), Run("generate", "-n", "work"));
    }

    [Fact]
    public void UnknownParamIsRefused()
    {
        Assert.Equal(("Invalid input. Required param: secretkey (s). Optional param: length (l)", 1), Run("instant", "-s", Secret, "-x", "1"));
        // The unknown flag makes add-secret refuse, so nothing is stored.
        Run("add-secret", "-n", "a", "-a", "b", "-s", Secret, "-q", "z");
        Assert.Equal(("There is no created namespace", 1), Run("list"));
    }
}

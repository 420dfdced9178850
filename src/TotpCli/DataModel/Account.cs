/*
 * Holds one account's name and its Base32 TOTP secret, as stored.
 */
namespace TotpCli.DataModel;

public record Account(string Name, string SecretKey);

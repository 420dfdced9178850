/*
 * Decodes a Base32 secret and returns its current TOTP with the given digit count.
 */
using OtpNet;

namespace TotpCli.Utilities;

public static class OtpGenerator
{
    public static string Generate(string secretKey, int length)
    {
        return new Totp(Base32Encoding.ToBytes(secretKey), totpSize: length).ComputeTotp();
    }
}

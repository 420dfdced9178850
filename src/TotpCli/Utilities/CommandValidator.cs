using System;
using System.Collections.Generic;
using System.Linq;
using CLI;

namespace TotpCli.Utilities;

public static class CommandValidator
{
    public static void Validate(Context context, List<string> validLines, string errorText)
    {
        var lines = context.GetParams().Select(p => p.Name).ToList();
        var invalidLines = lines.Except(validLines);

        if (invalidLines.Any())
        {
            throw new ArgumentException($"Invalid input. {errorText}");
        }
    }
}

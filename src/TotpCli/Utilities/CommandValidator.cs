/*
 * Throws ArgumentException, with the caller's hint appended, when a command carries any parameter
 * name missing from the allowed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CLI;

namespace TotpCli.Utilities;

public static class CommandValidator
{
    public static void Validate(Context context, List<string> validParams, string errorText)
    {
        var paramNames = context.GetParams().Select(p => p.Name).ToList();
        // Except uses default ordinal, case-sensitive string equality, so "Key" fails against
        // "key".
        var invalidParams = paramNames.Except(validParams);

        if (invalidParams.Any())
        {
            throw new ArgumentException($"Invalid input. {errorText}");
        }
    }
}

/*
 * One validation failure: its message, which can be changed, and the names of the members it
 * concerns.
 */
using System.Collections.Generic;

namespace Konstrukt.Configuration.Validation
{
    public class KonstruktConfigValidationResult
    {
        public string ErrorMessage { get; set; }
        public IEnumerable<string> MemberNames { get; }
        public KonstruktConfigValidationResult(string errorMessage, IEnumerable<string> memberNames)  
        {
            ErrorMessage = errorMessage;
            MemberNames = memberNames;
        }
    }
}

/*
 * Config validation error that carries the individual failures; Errors is never null and is empty
 * when only a message is given.
 */
using System;
using System.Collections.Generic;

namespace Konstrukt.Configuration.Validation
{
    public class KonstruktConfigValidationException : ApplicationException
    {
        public IReadOnlyCollection<KonstruktConfigValidationResult> Errors { get; }
        public KonstruktConfigValidationException(string message) : base(message) 
        {
            Errors = new List<KonstruktConfigValidationResult>();
        }
        public KonstruktConfigValidationException(string message, IEnumerable<KonstruktConfigValidationResult> errors) : base(message) 
        {
            // The errors are copied into a new list; a null sequence makes the List constructor
            // throw.
            Errors = new List<KonstruktConfigValidationResult>(errors);
        }
    }
}

/*
 * Holds two settable header strings, Header and ActualHeader, with no logic or validation.
 */
using System;

namespace Ingress.User
{
    public class DefaultColumnName
    {
        public String Header { get; set; }
        public String ActualHeader { get; set; }
    }
}

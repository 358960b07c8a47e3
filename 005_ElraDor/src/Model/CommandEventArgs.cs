/*
 * Carries one optional object of any type with a command event; the parameterless constructor and
 * the shared Empty instance leave Parameter null.
 */
using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Model
{
    public class CommandEventArgs : EventArgs {
        public static CommandEventArgs Empty = new CommandEventArgs();

        public CommandEventArgs() {
        }

        public CommandEventArgs(Object parameter) {
            Parameter = parameter;
        }

        public Object Parameter { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}

/*
 * An empty internal class; inside DalraRex.Model the name Enum resolves here, not System.Enum.
 */
using System;

namespace DalraRex.Model
{
   internal class Enum
   {
    }
}

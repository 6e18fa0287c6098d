/*
 * Declares CBGetString, a callback delegate taking no arguments and returning a string.
 */
using CG;
using static GARROLIN.JDT.JDTFile;

namespace UI
{
    public delegate string CBGetString();
}

/*
 * Memberless marker attribute; only code that looks for it gives it meaning.
 */
using System;

public class LuaDefineAttribute : Attribute
{
}

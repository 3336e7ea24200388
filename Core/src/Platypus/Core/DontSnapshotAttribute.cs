/*
 * Memberless marker attribute; only code that looks for it gives it meaning.
 */
using System;

namespace Platypus.Core;

public class DontSnapshotAttribute : Attribute
{
}

/*
 * Turns level script lines into Instruction records. It strips "//" comments and trims each line,
 * joins lines until the text ends with ';', then splits on ';' into command(args) calls. Each
 * wait(n) adds n to a running tick count that is attached to the next non-wait instruction and
 * then reset. Other calls are yielded lazily, with their arguments wrapped in braces and parsed as
 * a JSON object.
 */
using System;
using System.Collections.Generic;
using Defective.JSON;

public static class LevelFileParser
{
	public struct Instruction
	{
		public int waitTicks;
		public string command;
		/// <summary>
		/// 1-based line whose closing ';' completed the statement.
		/// </summary>
		public int sourceLine;
		public JSONObject args;
	}
	
    public static IEnumerable<Instruction> Parse(string[] lines)
	{
		for (int i = 0; i < lines.Length; i++)
		{
			// These loops overwrite the caller's array in place.
			int commentIndex = lines[i].IndexOf("//", StringComparison.Ordinal);
			if (commentIndex != -1)
			{
				lines[i] = lines[i].Substring(0, commentIndex);
			}
		}
		
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = lines[i].Trim();
		}

		int ticksWaiting = 0;
		string accumulatedInstructions = "";

		for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
		{
			accumulatedInstructions += lines[lineIndex];
			string[] instructionSplit = accumulatedInstructions.Split(';');
			// A statement may span several lines; text keeps building until the joined text ends
			// with ';'.
			if ((instructionSplit.Length != 0) && accumulatedInstructions.EndsWith(';'))
			{
				foreach (string fullInstruction in instructionSplit)
				{
					if (string.IsNullOrEmpty(fullInstruction))
					{
						continue;
					}
					
					string trimmedInstruction = fullInstruction.Trim();

					int argsIndex = trimmedInstruction.IndexOf('(');
					int argsLength = trimmedInstruction.LastIndexOf(')') - argsIndex - 1;
					
					string command = trimmedInstruction.Substring(0, argsIndex);
					string args = trimmedInstruction.Substring(argsIndex + 1, argsLength);
					
					if (command == "wait")
					{
						ticksWaiting += int.Parse(args);
					}
					else
					{
						Instruction newInstruction = new Instruction
						{
							waitTicks = ticksWaiting,
							command = command,
							sourceLine = lineIndex + 1,
							args = new JSONObject("{" + args + "}")
						};
						yield return newInstruction;
						ticksWaiting = 0;
					}
				}

				accumulatedInstructions = "";
			}
		}
	}
}

/*
 * Attribute taking one string argument, which its constructor ignores.
 */
using System;

internal class McObfuscationAttribute : System.Attribute
{
	public McObfuscationAttribute(string s)
	{
	}
}

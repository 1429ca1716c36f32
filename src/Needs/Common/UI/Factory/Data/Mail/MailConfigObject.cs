/*
 * Wraps a raw mail config dictionary; the empty constructor leaves config null.
 */
using System.Collections.Generic;

public class MailConfigRoot
{
	public Dictionary<string,object> config { get; private set; }

	public MailConfigRoot () { }

	public MailConfigRoot (Dictionary<string, object> parameters)
	{
		this.config = parameters;
	}
}

/*
 * A record for a project modification: a name, a free-text comment, a creation time and the GUID
 * of the dump it refers to.
 */
using System;

using SollaBex.Core;

namespace SollaBex.Core
{
	[Markup.Guid("5F55E473-F584-414E-AA59-7EF09A7B3767")]
	public class ProjectModData : Common.GuidIdentified<ProjectModData>
	{
		string name;
		public string Name {
			get { return name; }
			set { name = value; }
		}
		
		string comment;
		public string Comment {
			get { return comment; }
			set { comment = value; }
		}
		
		DateTime created;
		public DateTime Created {
			get { return created; }
			set { created = value; }
		}
		
		Guid dump;
		public Guid Dump {
			get { return dump; }
			set { dump = value; }
		}
		
		public ProjectModData()
		{
		}
		
		/// <summary>
		/// Only Dump is set here; Name, Comment and Created keep their default values.
		/// </summary>
		public ProjectModData(Guid dumpGuid)
		{
			Dump = dumpGuid;
		}
	}
}

/*
 * Contract for a titled item with a ViewElement, start and end times, and a bool Covers check for
 * one DateTime.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Views2;
public interface CellTitle
{
	string Title { get; }
	ViewElement View { get; }
	DateTime StartTime { get; }
	DateTime EndTime { get; }
	bool Covers(DateTime p0_);
}

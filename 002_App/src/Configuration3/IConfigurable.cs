/*
 * Settable injection settings on a disposable object, so owners are expected to call Dispose when
 * finished with it.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using App.Injection;
namespace Configuration3
{
	public interface IConfigurable : IDisposable
	{
		IInjectionSettings Settings { get; set; }
	}
}

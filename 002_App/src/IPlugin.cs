/*
 * Configurable, disposable unit with paired Activate and Deactivate calls, each receiving an
 * IContext and an ActivationContext.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Services.Container;
public interface IPlugin : Configuration3.IConfigurable, IDisposable
{
	void Activate(IContext p0_, ActivationContext p1_);
	void Deactivate(IContext p0_, ActivationContext p1_);
}

/*
 * Declares one plain data struct and a group of small, separate contracts: disposal tracking, a
 * completion callback, a file-handling plugin, a document store, start and stop control, activity
 * notifications, an XML node model, a value holder and a state machine. None of them carries an
 * implementation.
 */
namespace Data.Records
{
    /// <summary>
    /// A mutable struct with public fields, so assignment copies all four strings, and a default
    /// instance has every field set to null.
    /// </summary>
    public struct LabelSet
    {
        public string Title;
        public string Subtitle;
        public string Caption;
        public string Footer;
    }
}

namespace Core.Disposal
{
    public interface IDisposableTracker : System.IDisposable
    {
        bool IsDisposed { get; }
    }
}

namespace Async.Completion
{
    public interface ICompletionSource
    {
        void OnCompleted(System.Action continuation);
    }
}

namespace Domain.Entities
{
    /// <summary>
    /// Accepts, Describe and IsVisibleTo each take the same BufferedFile, and Describe returns
    /// Dimensions for that file.
    /// </summary>
    public interface IPlugin
    {
        int Id { get; }
        string Name { get; }
        bool Accepts(global::FileBuffers.BufferedFile file);
        global::Geometry4.Dimensions Describe(global::FileBuffers.BufferedFile file);
        bool IsVisibleTo(global::FileBuffers.BufferedFile file);
    }
}

namespace Collections.Nodes
{
    /// <summary>
    /// The list is itself a store of DocumentModel2 and hands out further stores. GetProjects is
    /// narrowed to one document, and FindDocument maps a file back to its document.
    /// </summary>
    public interface ITypedNodeList : global::App.Persistence2.IDataStore<global::App.Graphing.ProjectModels.DocumentModel2>
    {
        global::App.Persistence2.IDataStore<global::FileBuffers.BufferedFile> GetFiles();
        global::App.Persistence2.IDataStore<global::ProjectModels2.ProjectModelWrapper> GetProjects(global::App.Graphing.ProjectModels.DocumentModel2 document);
        global::App.Persistence2.IDataStore<global::ParentRefs.TreeSynchronizer> GetSynchronizers();
        global::App.Graphing.ProjectModels.DocumentModel2 FindDocument(global::FileBuffers.BufferedFile file);
        System.Collections.Generic.IEnumerable<global::App.Graphing.ProjectModels.DocumentModel2> GetDocuments();
    }
}

namespace Core.Runnable
{
    public interface IRunnable
    {
        void Start();
        void Stop();
    }
}

namespace Core.Observation
{
    public interface ActivityScheduler
    {
        void OnStarted(global::Workflow.Activity activity);
        void OnFinished(global::Workflow.Activity activity);
        void OnFailed(global::Workflow.Activity activity, System.Exception exception);
    }
}

namespace Xml.Model
{
    /// <summary>
    /// Internal to the assembly. AppendChild returns an IXmlNode, and GetNamespace returns object
    /// rather than a string.
    /// </summary>
    internal interface IXmlNode
    {
        System.Xml.XmlNodeType NodeType { get; }
        string GetLocalName();
        System.Collections.Generic.IList<IXmlNode> GetChildNodes();
        System.Collections.Generic.IList<IXmlNode> GetAttributes();
        IXmlNode GetParent();
        string Value { get; set; }
        IXmlNode AppendChild(IXmlNode newChild);
        string GetPrefix();
        object GetNamespace();
    }
}

namespace Values.Holders2
{
    public interface IValueHolder
    {
        object Value { get; set; }
    }
}

namespace Async.StateMachines
{
    public interface IAsyncStateMachine
    {
        void MoveNext();
        void SetStateMachine(IAsyncStateMachine stateMachine);
    }
}

/*
 * Class-level attributes for API types: a route string that is appended to the API path, a POST
 * marker, and a document-task type Guid parsed from text.
 */
namespace SollaBex.HttpApi.Infrastructure
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string route)
        {
            this.Route = route;
        }

        public string Route { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HttpPostAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DocumentTaskTypeGuidAttribute : Attribute
    {
        public DocumentTaskTypeGuidAttribute(string guid)
        {
            // A string that is not a valid Guid throws FormatException when the attribute is read.
            this.Guid = new Guid((string)guid);
        }

        public Guid Guid { get; private set; }
    }
}

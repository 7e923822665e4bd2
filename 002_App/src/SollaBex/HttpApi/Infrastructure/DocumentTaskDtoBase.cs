/*
 * Gives each document-task DTO a DocumentTaskTypeGuid, read once from the
 * DocumentTaskTypeGuidAttribute on its concrete type T.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace SollaBex.HttpApi.Infrastructure
{
    public abstract class DocumentTaskDtoBase
    {
        public abstract Guid DocumentTaskTypeGuid { get; }
    }

    public abstract class DocumentTaskDtoBase<T> : DocumentTaskDtoBase
        where T : DocumentTaskDtoBase<T>
    {
        private static readonly Guid CGuid;

        /// <summary>
        /// Asks Json.NET to write the Guid ahead of properties with a higher order.
        /// </summary>
        [JsonProperty(Order = -10)]
        public override Guid DocumentTaskTypeGuid
        {
            get
            {
                return CGuid;
            }
        }
        
        /// <summary>
        /// Runs once per closed type T; if T lacks the attribute, First throws and the type fails
        /// to initialize.
        /// </summary>
        static DocumentTaskDtoBase()
        {
            CGuid = ((DocumentTaskTypeGuidAttribute[])typeof(T).GetCustomAttributes(typeof(DocumentTaskTypeGuidAttribute), false)).Cast<DocumentTaskTypeGuidAttribute>().First().Guid;
        }
    }
}

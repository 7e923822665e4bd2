/*
 * Plain data holder for a solution: id, hash, optional service id, a ProjectInfo2 object, a
 * SolutionType, title and description. The two filled constructors differ only in the id; the
 * six-argument one leaves Id at 0.
 */
using System;
using SollaBex.HttpApi.Infrastructure;
using ProjectInfos;
namespace SollaBex.HttpApi.Paid
{
	public class SolutionDto
	{
		public SolutionDto(int id, string hash, int? serviceId, ProjectInfo2 serializedProjectInfo, SolutionType type, string title, string description)
		{
			Id = id;
			Hash = hash;
			ServiceId = serviceId;
			SerializedProjectInfo = serializedProjectInfo;
			Type = type;
			Title = title;
			Description = description;
		}

		public SolutionDto(string hash, int? serviceId, ProjectInfo2 serializedProjectInfo, SolutionType type, string title, string description)
		{
			Hash = hash;
			ServiceId = serviceId;
			SerializedProjectInfo = serializedProjectInfo;
			Type = type;
			Title = title;
			Description = description;
		}

        /// <summary>
        /// Leaves every property at its default, e.g. Id 0, strings and ServiceId null.
        /// </summary>
        public SolutionDto()
        {
            
        }

        public int Id { get; set; }
		public string Hash { get; set; }
		public int? ServiceId { get; set; }
		public ProjectInfo2 SerializedProjectInfo { get; set; }
		public SolutionType Type { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
	}
}

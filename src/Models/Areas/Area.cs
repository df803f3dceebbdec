/*
 * Holds an area's id, name, description, parent id, type id and MaxNo, all typed as strings.
 */
namespace Ixdalin.Ams.Api.Models.Areas
{
    public class Area
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string ParentAreaId { get; set; }

        public string AreaTypeId { get; set; }

        public string MaxNo { get; set; }
    }
}

/*
 * Maps map and map-template create commands onto new entities by matching property names.
 */
using AutoMapper;

namespace Rallavel.Bmm
{
    public class MapAutoMapperProfile : Profile
    {
        public MapAutoMapperProfile()
        {
            CreateMap<MapCreateCommand, Map>();
            CreateMap<MapTemplateCreateCommand, MapTemplate>();
        }
    }
}

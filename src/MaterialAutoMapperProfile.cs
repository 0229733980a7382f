/*
 * Registers an AutoMapper map from MaterialCreateCommand to Material entities.
 */
using AutoMapper;

namespace Rallavel.Bmm;

public class MaterialAutoMapperProfile : Profile
{
    public MaterialAutoMapperProfile()
    {
        CreateMap<MaterialCreateCommand, Material>();
    }
}

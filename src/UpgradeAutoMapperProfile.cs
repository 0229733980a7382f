/*
 * Maps upgrade create commands onto Upgrade entities by matching property names.
 */
using AutoMapper;

namespace Rallavel.Bmm;

public class UpgradeAutoMapperProfile : Profile
{
    public UpgradeAutoMapperProfile()
    {
        CreateMap<UpgradeCreateCommand, Upgrade>();
    }
}

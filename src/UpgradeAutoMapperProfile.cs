using AutoMapper;

namespace Rallavel.Bmm;

public class UpgradeAutoMapperProfile : Profile
{
    public UpgradeAutoMapperProfile()
        : base()
    {
        CreateMap<UpgradeCreateCommand, Upgrade>();
    }
}

/*
 * Maps a booth-state create command onto a new BoothState entity.
 */
using AutoMapper;


namespace Rallavel.Bmm
{
    public class BoothStateAutoMapperProfile : Profile
    {
        public BoothStateAutoMapperProfile()
        {
            CreateMap<BoothStateCreateCommand, BoothState>().AfterMap((command,boothState) =>
            {
                // The command's ShowType2 integer is cast into the BoothShowTypes enum, since the
                // command carries the type under a different name and type.
                boothState.ShowType = (BoothShowTypes)command.ShowType2.Value;
            });
        }
    }
}

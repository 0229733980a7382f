/*
 * Maps a create command onto a new Shape by matching property names. It then swaps a null Text,
 * Nodes, BoothCode or OpeningDirection for an empty string, so a created shape stores none of
 * those four as null.
 */
using AutoMapper;

namespace Rallavel.Bmm;

public class ShapeAutoMapperProfile : Profile
{
    public ShapeAutoMapperProfile()
    {
        CreateMap<ShapeCreateCommand, Shape>()
            .AfterMap((command, shape) =>
            {
                shape.Text = command.Text ?? string.Empty;
                shape.Nodes = command.Nodes ?? string.Empty;
                shape.BoothCode = command.BoothCode ?? string.Empty;
                shape.OpeningDirection = command.OpeningDirection ?? string.Empty;
            });
    }
}

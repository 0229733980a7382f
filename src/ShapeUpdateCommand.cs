/*
 * Id picks the shape; Update is the text PopulateObject applies.
 */
using Adp.Packable;
using Mediation;

namespace Rallavel.Bmm;

public class ShapeUpdateCommand : IRequest<IPackable>
{
    public Guid Id { get; set; }

    public string Update { get; set; }
}

/*
 * Request to delete one booth state by its Id, answered with a packable result.
 */
using Mediation;
using Adp.Packable;
using System;

namespace Rallavel.Bmm
{
    public class BoothStateDeleteCommand : IRequest<IPackable>
    {
        public Guid Id { get; set; }
    }
}

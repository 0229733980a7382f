/*
 * Request to update one booth state, carrying its Id and a string of changes.
 */
using Mediation;
using Adp.Packable;
using System.Runtime.InteropServices;
using System;

namespace Rallavel.Bmm
{
    public class BoothStateUpdateCommand : IRequest<IPackable>
    {
        public Guid Id { get; set; }

        public string Update { get; set; } = default!;

    }
}

/*
 * Scope guard: construction sets forceObject and pushes a marker; Dispose pops it and clears the
 * flag only once the outermost nested scope ends.
 */
using System;

namespace Dbasic
{
    public class ForceObject : IDisposable
    {
        public ForceObject()
        {
            CMesharsher.forceObject = true;
            CMesharsher.stForceObject.Push(null);
        }

        public void Dispose()
        {
            CMesharsher.stForceObject.Pop();
            if (CMesharsher.stForceObject.Count == 0)
            {
                CMesharsher.forceObject = false;
            }
        }
    }
}

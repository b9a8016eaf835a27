/*
 * Scope guard: construction pushes a marker and sets referenceBitmap; Dispose pops it and clears
 * the flag only when no nested scopes remain.
 */
using System;

namespace Dbasic
{
    public class ForceReferenceBitmap : IDisposable
    {
        public ForceReferenceBitmap()
        {
            CMesharsher.stReferenceBitmap.Push(null);
            CMesharsher.referenceBitmap = true;
        }

        public void Dispose()
        {
            CMesharsher.stReferenceBitmap.Pop();
            if (CMesharsher.stReferenceBitmap.Count == 0)
            {
                CMesharsher.referenceBitmap = false;
            }
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace Braletor.ModelDrive
{
    public partial class Solid : IDisposable
    {
        /// <summary>
        /// Every member dereferences this pointer, so it must point to a live holder for as long as
        /// any method runs.
        /// </summary>
        internal unsafe ModelDriveLib.Solid *m_Holder;

        private SubMesh[] m_SubMeshList;

        internal unsafe ModelDriveLib.Solid *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_Solid *GetImpl()
        {
            return (global::std.I_Solid *) m_Holder;
        }

        public unsafe Solid()
        {
            m_Holder = ModelDriveLib.Module.Solid_New();
        }

        public unsafe void SetFaces(SubMesh[] subMeshs)
        {
            // Holding the arrays keeps the SubMesh wrappers reachable, so their finalizers cannot
            // release faces this solid still uses. The native solid keeps the faces of every call,
            // so a later array is joined to the held one; a null array adds nothing.
            if (m_SubMeshList == null)
            {
                m_SubMeshList = subMeshs;
            }
            else if (subMeshs != null)
            {
                m_SubMeshList = [.. m_SubMeshList, .. subMeshs];
            }
            if (subMeshs != null)
            {
                for (int i = 0; i < subMeshs.Length; i++)
                {
                    ModelDriveLib.Module.Solid_AddFace(*(long*)m_Holder, (global::std.I_SubMesh *) subMeshs[i].m_Holder);
                }
            }
        }

        public SubMesh[] GetFaces()
        {
            return m_SubMeshList;
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.Solid_Delete(m_Holder);
            m_Holder = null;
        }
        
        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                _Destroy();
            }
            else
            {
                _Destroy();
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Solid()
        {
            Dispose(false);
        }
    }
}

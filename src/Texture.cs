/*
 * Wraps a native texture and a native scene. The texture is built from its repeat, alpha, angle
 * and depth settings, and its getters read each one back. The scene is built from SubMesh
 * wrappers. Each class owns one native pointer and deletes it on Dispose or, when that never runs,
 * in its finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace Braletor.ModelDrive
{
    public partial class Texture : IDisposable
    {
        internal unsafe ModelDriveLib.Texture *m_Holder;
        
        internal unsafe ModelDriveLib.Texture *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_Texture *GetImpl()
        {
            return (global::std.I_Texture *) m_Holder;
        }

        /// <summary>
        /// The five settings are passed straight to the native constructor; the getters below read
        /// them back through the holder.
        /// </summary>
        public unsafe Texture([MarshalAs(UnmanagedType.U1)] bool uRepeat, [MarshalAs(UnmanagedType.U1)] bool vRepeat, [MarshalAs(UnmanagedType.U1)] bool alphaChannel, float wAngle, float depth)
        {
            m_Holder = ModelDriveLib.Module.Texture_New(uRepeat, vRepeat, alphaChannel, wAngle, depth);
        }

        /// <summary>
        /// Reads one byte at the returned address, where nonzero means true, the same way as
        /// VRepeat and AlphaChannel.
        /// </summary>
        public unsafe bool URepeat
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *(byte*)ModelDriveLib.Module.Texture_GetURepeat_Prop(*(long*)m_Holder) != 0; }
        }

        public unsafe bool VRepeat
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *(byte*)ModelDriveLib.Module.Texture_GetVRepeat_Prop(*(long*)m_Holder) != 0; }
        }

        public unsafe bool AlphaChannel
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *(byte*)ModelDriveLib.Module.Texture_GetAlphaChannel_Prop(*(long*)m_Holder) != 0; }
        }

        public unsafe float WAngle
        {
            get { return *ModelDriveLib.Module.Texture_GetWAngle_Prop(*(long*)m_Holder); }
        }

        public unsafe float Depth
        {
            get { return *ModelDriveLib.Module.Texture_GetDepth_Prop(*(long*)m_Holder); }
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.Texture_Delete(m_Holder);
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

        ~Texture()
        {
            Dispose(false);
        }
    }
    
    public partial class Scene : IDisposable
    {
        internal unsafe ModelDriveLib.Scene *m_Holder;
        
        internal unsafe ModelDriveLib.Scene *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_Scene *GetImpl()
        {
            return (global::std.I_Scene *) m_Holder;
        }

        public unsafe Scene(SubMesh[] meshList)
        {
            // Gathers the first 64-bit value at each mesh's holder into an array that stays pinned
            // only for the native call. A null list makes ConvertAll throw, and a null element
            // throws when its holder is read.
            fixed (long* meshes = Array.ConvertAll(meshList, mesh => *(long*)mesh.m_Holder))
            {
                m_Holder = ModelDriveLib.Module.Scene_New(meshes, meshList.Length);
            }
        }
        
        /// <summary>
        /// Read from the native scene each time the property is accessed.
        /// </summary>
        public unsafe BoundingBoxf BoundingBox
        {
            get { return ModelDriveLib.Module.ToManaged(ModelDriveLib.Module.Scene_GetBoundingBox_Prop(*(long*)m_Holder)); }
        }

        public unsafe void ComputeTransform(float worldSize)
        {
            // The third argument is always true here, so callers control only worldSize.
            ModelDriveLib.Module.Scene_ComputeTransform(*(long*)m_Holder, worldSize, true);
        }
        
        private unsafe void _Destroy()
        {
            // Only the scene is deleted here; the SubMesh wrappers passed in keep their own delete
            // calls.
            ModelDriveLib.Module.Scene_Delete(m_Holder);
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
            // Keeps the finalizer from deleting the scene again.
            GC.SuppressFinalize(this);
        }

        ~Scene()
        {
            Dispose(false);
        }
    }
}

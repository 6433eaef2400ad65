/*
 * Wraps the model manager and the native node, mesh and material objects in disposable managed
 * classes, each owning one native pointer that it deletes on Dispose or in its finalizer. A
 * ModelManager is created with its options and then turns SubMesh and Solid wrappers into a
 * MeshNode. Their native handles are gathered into pinned arrays for one native call, and the node
 * pointer that comes back is handed to a new MeshNode, which owns it from then on. The getters
 * dereference the pointers the native library returns at the moment they are called.
 */
using System;
using System.Runtime.InteropServices;

namespace Braletor.ModelDrive
{
    public partial class ModelManager : IDisposable
    {
        /// <summary>
        /// Native manager owned by this wrapper; every method below dereferences it, so each one
        /// needs the wrapper to be undisposed.
        /// </summary>
        internal unsafe ModelDriveLib.ModelManager* m_Holder;

        internal unsafe ModelDriveLib.ModelManager* GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_ModelManager* GetImpl()
        {
            return (global::std.I_ModelManager*) m_Holder;
        }

        /// <summary>
        /// The override mode is passed as its int value, so the managed enum numbers reach the
        /// native side unchanged.
        /// </summary>
        public unsafe ModelManager([MarshalAs(UnmanagedType.U1)] bool voxelRecognition, EnumMaterialOverrideMode materialOverrideMode, float worldSize)
        {
            m_Holder = ModelDriveLib.Module.ModelManager_New(voxelRecognition, (int)materialOverrideMode, worldSize);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetVoxelRecognition()
        {
            // Makes two hops, from the manager handle to its options handle and from there to the
            // flag. It then reads one byte, where any nonzero value means true.
            return *(byte*)ModelDriveLib.Module.ModelOptions_GetVoxelRecognition(*(long*)ModelDriveLib.Module.ModelManager_GetOptions(*(long*)m_Holder)) != 0;
        }

        public unsafe EnumMaterialOverrideMode GetMaterialOverrideMode()
        {
            // The native int is cast straight to the enum, so a number with no matching member
            // comes back as an unnamed enum value and raises no error.
            return (EnumMaterialOverrideMode) (*ModelDriveLib.Module.ModelManager_GetMaterialOverrideMode(*(long*)m_Holder));
        }

        public unsafe float GetWorldSize()
        {
            // Reads the float at the returned address each time it is called.
            return *ModelDriveLib.Module.ModelManager_GetWorldSize(*(long*)m_Holder);
        }

        public Node CreateNode(SubMesh[] meshList, Solid[] solidList, string userId, [MarshalAs(UnmanagedType.U1)] bool simplifyMesh, [MarshalAs(UnmanagedType.U1)] bool solidMatch)
        {
            // Forwards the meshes, solids, id and solidMatch to the overload below, which makes
            // the native call.
            return CreateNode(meshList, solidList, userId, solidMatch);
        }

        /// <summary>
        /// Example: two meshes and one solid give a two-entry and a one-entry handle array, passed
        /// with counts 2 and 1. A null list makes ConvertAll throw before any native call, and a
        /// null element throws when its holder is read.
        /// </summary>
        public unsafe Node CreateNode(SubMesh[] meshList, Solid[] solidList, string userId, [MarshalAs(UnmanagedType.U1)] bool solidMatch)
        {
            // The native node keeps the meshes and solids; their wrappers still own them.
            fixed (long* meshes = Array.ConvertAll(meshList, mesh => *(long*)mesh.m_Holder))
            fixed (long* solids = Array.ConvertAll(solidList, solid => *(long*)solid.m_Holder))
            fixed (char* id = userId)
            {
                // userId.Length counts UTF-16 chars, which matches the char pointer. The node that
                // comes back is owned by the new MeshNode, and the pins last only until this
                // statement returns.
                return new MeshNode(ModelDriveLib.Module.ModelManager_CreateNode(*(long*)m_Holder, meshes, meshList.Length, solids, solidList.Length, id, userId.Length, solidMatch));
            }
        }

        public unsafe void SetModelUnit(EnumModelUnits val)
        {
            // The cast between the two enum types goes by underlying number, so the managed
            // EnumModelUnits members must share their values with the native enum.
            ModelDriveLib.Module.ModelManager_SetModelUnit(*(long*)m_Holder, (global::ModelDrive.AModelManager.EnumModelUnits)val);
        }
        
        /// <summary>
        /// Deletes only the native manager. Nodes made earlier are separate MeshNode wrappers with
        /// their own delete calls.
        /// </summary>
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.ModelManager_Delete(m_Holder);
            m_Holder = null;
        }
        
        /// <summary>
        /// Both branches make the same release, so finalizing a manager that was never disposed
        /// frees it just as Dispose would.
        /// </summary>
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
            // Suppressing finalization after the release stops the finalizer from deleting the
            // same pointer again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reached only for managers that were never disposed.
        /// </summary>
        ~ModelManager()
        {
            Dispose(false);
        }
    }
    
    public partial class MeshNode : Node, IDisposable
    {
        /// <summary>
        /// Pointer to the native mesh node owned by this wrapper, set once by the constructor
        /// below.
        /// </summary>
        internal unsafe ModelDriveLib.MeshNode *m_Holder;
        
        internal unsafe ModelDriveLib.MeshNode *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_MeshNode *GetImpl()
        {
            return (global::std.I_MeshNode *) m_Holder;
        }

        /// <summary>
        /// Takes ownership of a pointer returned by ModelManager.CreateNode. No other wrapper may
        /// hold the same pointer, because this one's Dispose and finalizer both delete it.
        /// </summary>
        internal unsafe MeshNode(ModelDriveLib.MeshNode *holder)
        {
            m_Holder = holder;
        }
        
        private unsafe void _Destroy()
        {
            // Releases the node's own native object and sets the field to null.
            ModelDriveLib.Module.MeshNode_Delete(m_Holder);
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
            // Keeps the finalizer from deleting the node again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        ~MeshNode()
        {
            Dispose(false);
        }
    }
    
    public partial class SymbolInstanceNode : Node, IDisposable
    {
        /// <summary>
        /// Native symbol instance node owned by this wrapper and released by its _Destroy.
        /// </summary>
        internal unsafe ModelDriveLib.SymbolInstanceNode *m_Holder;
        
        internal unsafe ModelDriveLib.SymbolInstanceNode *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_SymbolInstanceNode *GetImpl()
        {
            return (global::std.I_SymbolInstanceNode *) m_Holder;
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.SymbolInstanceNode_Delete(m_Holder);
            m_Holder = null;
        }
        
        /// <summary>
        /// Disposal and finalization release the node in the same way.
        /// </summary>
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

        ~SymbolInstanceNode()
        {
            Dispose(false);
        }
    }
    
    public partial class SceneNode : Node, IDisposable
    {
        /// <summary>
        /// Native scene node owned by this wrapper and released by its _Destroy.
        /// </summary>
        internal unsafe ModelDriveLib.SceneNode *m_Holder;
        
        internal unsafe ModelDriveLib.SceneNode *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_SceneNode *GetImpl()
        {
            return (global::std.I_SceneNode *) m_Holder;
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.SceneNode_Delete(m_Holder);
            m_Holder = null;
        }
        
        /// <summary>
        /// Both branches release the node, so a scene node that is never disposed is still freed by
        /// its finalizer.
        /// </summary>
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

        ~SceneNode()
        {
            Dispose(false);
        }
    }
    
    public partial class GroupNode : Node, IDisposable
    {
        /// <summary>
        /// Native group node owned by this wrapper and released by its _Destroy.
        /// </summary>
        internal unsafe ModelDriveLib.GroupNode *m_Holder;
        
        internal unsafe ModelDriveLib.GroupNode *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_GroupNode *GetImpl()
        {
            return (global::std.I_GroupNode *) m_Holder;
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.GroupNode_Delete(m_Holder);
            m_Holder = null;
        }
        
        /// <summary>
        /// Disposal and finalization make the same release.
        /// </summary>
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

        ~GroupNode()
        {
            Dispose(false);
        }
    }
    
    public partial class PGeometryNode : Node, IDisposable
    {
        /// <summary>
        /// Native node owned by this wrapper and released by its _Destroy.
        /// </summary>
        internal unsafe ModelDriveLib.PGeometryNode *m_Holder;
        
        internal unsafe ModelDriveLib.PGeometryNode *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_PGeometryNode *GetImpl()
        {
            return (global::std.I_PGeometryNode *) m_Holder;
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.PGeometryNode_Delete(m_Holder);
            m_Holder = null;
        }
        
        /// <summary>
        /// Both branches delete the node; the finalizer route covers wrappers that were never
        /// disposed.
        /// </summary>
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

        ~PGeometryNode()
        {
            Dispose(false);
        }
    }
    
    public partial class SubMesh : IDisposable
    {
        /// <summary>
        /// Native mesh owned by this wrapper. Solid and ModelManager read this field to hand the
        /// mesh to native calls.
        /// </summary>
        internal unsafe ModelDriveLib.SubMesh *m_Holder;

        internal unsafe ModelDriveLib.SubMesh *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_SubMesh *GetImpl()
        {
            return (global::std.I_SubMesh *) m_Holder;
        }

        public unsafe SubMesh(float[] positions, uint[] indices)
        {
            // positions are x, y, z triples; indices are triangles into them.
            fixed (float* p = positions)
            fixed (uint* i = indices)
            {
                // Lengths are element counts, not vertex or triangle counts. Example: a square
                // made of two triangles has 4 vertices, so positions.Length is 12, and indices
                // 0,1,2 and 0,2,3 give indices.Length 6.
                m_Holder = ModelDriveLib.Module.SubMesh_New(p, positions.Length, i, indices.Length);
            }
        }

        /// <summary>
        /// Reads the same native value as GetBoundingBox, exposed here as a property.
        /// </summary>
        public unsafe BoundingBoxf BoundingBox
        {
            get { return ModelDriveLib.Module.ToManaged(ModelDriveLib.Module.SubMesh_GetBoundingBox_Prop(*(long*)m_Holder)); }
        }

        public unsafe float[] GetPositions()
        {
            // Goes from the submesh to its mesh data, then to the positions list, and turns that
            // list into a flat float array of x, y, z triples.
            return ModelDriveLib.Module.VectorListToArray(ModelDriveLib.Module.MeshData_GetPositions(*(long*)ModelDriveLib.Module.SubMesh_GetMeshData(*(long*)m_Holder)));
        }

        public unsafe uint[] GetIndices()
        {
            // Takes the same path as GetPositions but ends at the index list.
            return ModelDriveLib.Module.VectorListToArray(ModelDriveLib.Module.MeshData_GetIndices(*(long*)ModelDriveLib.Module.SubMesh_GetMeshData(*(long*)m_Holder)));
        }

        public unsafe BoundingBoxf GetBoundingBox()
        {
            return ModelDriveLib.Module.ToManaged(ModelDriveLib.Module.SubMesh_GetBoundingBox_Prop(*(long*)m_Holder));
        }

        public unsafe EnumMeshRepairResult Repair()
        {
            // The native result is cast to the enum by number.
            return (EnumMeshRepairResult) ModelDriveLib.Module.SubMesh_Repair(*(long*)m_Holder);
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.SubMesh_Delete(m_Holder);
            // The getters above need the pointer, so calls to them belong before this runs.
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

        ~SubMesh()
        {
            // Runs only for a submesh that was never disposed.
            Dispose(false);
        }
    }
    
    public partial class Material : IDisposable
    {
        /// <summary>
        /// Native material owned by this wrapper; every getter below reads through it.
        /// </summary>
        internal unsafe ModelDriveLib.Material *m_Holder;
        
        internal unsafe ModelDriveLib.Material *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_Material *GetImpl()
        {
            return (global::std.I_Material *) m_Holder;
        }

        public unsafe Material(ColorValue color, ColorValue ambient, ColorValue emissive, ColorValue specular, float shininess, float opacity, [MarshalAs(UnmanagedType.U1)] bool doubleSide, [MarshalAs(UnmanagedType.U1)] bool polygonOffset, [MarshalAs(UnmanagedType.U1)] bool metal, float bumpScale, float reflectivity, float refractionRatio, float roughness, float metalness, float imageFade)
        {
            // Each color is passed as its Value field. The remaining values go in constructor
            // order, which has to match the native parameter order.
            m_Holder = ModelDriveLib.Module.Material_New(color.Value, ambient.Value, emissive.Value, specular.Value, shininess, opacity, doubleSide, polygonOffset, metal, bumpScale, reflectivity, refractionRatio, roughness, metalness, imageFade);
        }

        public unsafe ColorValue Color
        {
            // Each read wraps the current native value in a new ColorValue; Ambient, Emissive and
            // Specular work the same way.
            get { return new ColorValue(*ModelDriveLib.Module.Material_GetColor_Prop(*(long*)m_Holder)); }
        }

        public unsafe ColorValue Ambient
        {
            get { return new ColorValue(*ModelDriveLib.Module.Material_GetAmbient_Prop(*(long*)m_Holder)); }
        }

        public unsafe ColorValue Emissive
        {
            get { return new ColorValue(*ModelDriveLib.Module.Material_GetEmissive_Prop(*(long*)m_Holder)); }
        }

        public unsafe ColorValue Specular
        {
            get { return new ColorValue(*ModelDriveLib.Module.Material_GetSpecular_Prop(*(long*)m_Holder)); }
        }

        public unsafe float Shininess
        {
            // Dereferences the returned float pointer at call time, as the other float getters do.
            get { return *ModelDriveLib.Module.Material_GetShininess_Prop(*(long*)m_Holder); }
        }

        public unsafe float Opacity
        {
            get { return *ModelDriveLib.Module.Material_GetOpacity_Prop(*(long*)m_Holder); }
        }

        /// <summary>
        /// Reads one byte at the returned address, where any nonzero byte counts as true;
        /// PolygonOffset and Metal read the same way.
        /// </summary>
        public unsafe bool DoubleSide
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *(byte*)ModelDriveLib.Module.Material_GetDoubleSide_Prop(*(long*)m_Holder) != 0; }
        }

        public unsafe bool PolygonOffset
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *(byte*)ModelDriveLib.Module.Material_GetPolygonOffset_Prop(*(long*)m_Holder) != 0; }
        }

        public unsafe bool Metal
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *(byte*)ModelDriveLib.Module.Material_GetMetal_Prop(*(long*)m_Holder) != 0; }
        }

        public unsafe float BumpScale
        {
            get { return *ModelDriveLib.Module.Material_GetBumpScale_Prop(*(long*)m_Holder); }
        }

        public unsafe float Reflectivity
        {
            get { return *ModelDriveLib.Module.Material_GetReflectivity_Prop(*(long*)m_Holder); }
        }

        public unsafe float RefractionRatio
        {
            get { return *ModelDriveLib.Module.Material_GetRefractionRatio_Prop(*(long*)m_Holder); }
        }

        public unsafe float Roughness
        {
            get { return *ModelDriveLib.Module.Material_GetRoughness_Prop(*(long*)m_Holder); }
        }

        public unsafe float Metalness
        {
            get { return *ModelDriveLib.Module.Material_GetMetalness_Prop(*(long*)m_Holder); }
        }

        public unsafe float ImageFade
        {
            get { return *ModelDriveLib.Module.Material_GetImageFade_Prop(*(long*)m_Holder); }
        }
        
        private unsafe void _Destroy()
        {
            // Deletes the native material; the pointer is cleared right after.
            ModelDriveLib.Module.Material_Delete(m_Holder);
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
            // Keeps the finalizer from deleting the material again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only for a material that was never disposed.
        /// </summary>
        ~Material()
        {
            Dispose(false);
        }
    }
}

// Stand-in for the native model library, which can't be had here. It keeps each object in
// unmanaged memory behind a holder and computes what the wrappers read from what callers gave.
// It holds only the functions that the wrappers call.
using System;
using System.Runtime.InteropServices;
using Braletor.ModelDrive;

namespace ModelDriveLib
{
    internal static unsafe class Module
    {
        internal struct Vector<T> where T : unmanaged
        {
            public T* Items;
            public int Count;
        }

        internal struct ManagerObject
        {
            public long Options;
            public int MaterialOverrideMode;
            public float WorldSize;
            public global::ModelDrive.AModelManager.EnumModelUnits ModelUnit;
        }

        internal struct OptionsObject
        {
            public bool VoxelRecognition;
        }

        internal struct NodeObject
        {
            public Vector<long> Meshes;
            public Vector<long> Solids;
            public Vector<char> UserId;
            public bool SolidMatch;
        }

        internal struct SubMeshObject
        {
            public long MeshData;
            public BoundingBoxf Box;
        }

        internal struct MeshDataObject
        {
            public Vector<float> Positions;
            public Vector<uint> Indices;
        }

        internal struct SolidObject
        {
            public Vector<long> Faces;
        }

        internal struct SceneObject
        {
            public BoundingBoxf Untransformed;
            public BoundingBoxf Box;
        }

        internal struct MaterialObject
        {
            public int Color;
            public int Ambient;
            public int Emissive;
            public int Specular;
            public float Shininess;
            public float Opacity;
            public bool DoubleSide;
            public bool PolygonOffset;
            public bool Metal;
            public float BumpScale;
            public float Reflectivity;
            public float RefractionRatio;
            public float Roughness;
            public float Metalness;
            public float ImageFade;
        }

        internal struct TextureObject
        {
            public bool URepeat;
            public bool VRepeat;
            public bool AlphaChannel;
            public float WAngle;
            public float Depth;
        }

        internal struct SplineObject
        {
            public Vector<Vector3d> CtrlPoints;
            public Vector<Vector3d> Tangents;
            public Vector<double> Parameters;
        }

        private static T* New<T>(T value) where T : unmanaged
        {
            T* obj = (T*)NativeMemory.Alloc((nuint)sizeof(T));
            *obj = value;
            return obj;
        }

        private static H* Hold<H>(void* obj) where H : unmanaged
        {
            return (H*)New((long)obj);
        }

        private static Vector<T> Copy<T>(T* items, int count) where T : unmanaged
        {
            Vector<T> copy = new Vector<T> { Items = (T*)NativeMemory.Alloc((nuint)(count * sizeof(T))), Count = count };
            Buffer.MemoryCopy(items, copy.Items, count * sizeof(T), count * sizeof(T));
            return copy;
        }

        private static void Delete(void* holder)
        {
            if (holder != null)
            {
                NativeMemory.Free(*(void**)holder);
                NativeMemory.Free(holder);
            }
        }

        private static BoundingBoxf Empty()
        {
            return new BoundingBoxf { MinX = float.PositiveInfinity, MinY = float.PositiveInfinity, MinZ = float.PositiveInfinity, MaxX = float.NegativeInfinity, MaxY = float.NegativeInfinity, MaxZ = float.NegativeInfinity };
        }

        private static void Extend(BoundingBoxf* box, long subMesh)
        {
            Vector<float> positions = ((MeshDataObject*)((SubMeshObject*)subMesh)->MeshData)->Positions;
            for (int i = 0; i + 2 < positions.Count; i += 3)
            {
                box->MinX = Math.Min(box->MinX, positions.Items[i]);
                box->MinY = Math.Min(box->MinY, positions.Items[i + 1]);
                box->MinZ = Math.Min(box->MinZ, positions.Items[i + 2]);
                box->MaxX = Math.Max(box->MaxX, positions.Items[i]);
                box->MaxY = Math.Max(box->MaxY, positions.Items[i + 1]);
                box->MaxZ = Math.Max(box->MaxZ, positions.Items[i + 2]);
            }
        }

        public static BoundingBoxf ToManaged(BoundingBoxf* box)
        {
            return *box;
        }

        public static T[] ToManaged<T>(Vector<T>* list) where T : unmanaged
        {
            return new Span<T>(list->Items, list->Count).ToArray();
        }

        public static T[] VectorListToArray<T>(Vector<T>* list) where T : unmanaged
        {
            return ToManaged(list);
        }

        public static ModelManager* ModelManager_New(bool voxelRecognition, int materialOverrideMode, float worldSize)
        {
            OptionsObject* options = New(new OptionsObject { VoxelRecognition = voxelRecognition });
            return Hold<ModelManager>(New(new ManagerObject { Options = (long)options, MaterialOverrideMode = materialOverrideMode, WorldSize = worldSize }));
        }

        public static void ModelManager_Delete(ModelManager* holder)
        {
            if (holder != null)
            {
                NativeMemory.Free((void*)((ManagerObject*)*(long*)holder)->Options);
            }
            Delete(holder);
        }

        public static long* ModelManager_GetOptions(long self)
        {
            return &((ManagerObject*)self)->Options;
        }

        public static bool* ModelOptions_GetVoxelRecognition(long self)
        {
            return &((OptionsObject*)self)->VoxelRecognition;
        }

        public static int* ModelManager_GetMaterialOverrideMode(long self)
        {
            return &((ManagerObject*)self)->MaterialOverrideMode;
        }

        public static float* ModelManager_GetWorldSize(long self)
        {
            return &((ManagerObject*)self)->WorldSize;
        }

        public static void ModelManager_SetModelUnit(long self, global::ModelDrive.AModelManager.EnumModelUnits unit)
        {
            ((ManagerObject*)self)->ModelUnit = unit;
        }

        public static MeshNode* ModelManager_CreateNode(long self, long* meshes, int meshCount, long* solids, int solidCount, char* userId, int userIdLength, bool solidMatch)
        {
            return Hold<MeshNode>(New(new NodeObject { Meshes = Copy(meshes, meshCount), Solids = Copy(solids, solidCount), UserId = Copy(userId, userIdLength), SolidMatch = solidMatch }));
        }

        public static void MeshNode_Delete(MeshNode* holder)
        {
            if (holder != null)
            {
                NodeObject* node = (NodeObject*)*(long*)holder;
                NativeMemory.Free(node->Meshes.Items);
                NativeMemory.Free(node->Solids.Items);
                NativeMemory.Free(node->UserId.Items);
            }
            Delete(holder);
        }

        public static void SymbolInstanceNode_Delete(SymbolInstanceNode* holder)
        {
            Delete(holder);
        }

        public static void SceneNode_Delete(SceneNode* holder)
        {
            Delete(holder);
        }

        public static void GroupNode_Delete(GroupNode* holder)
        {
            Delete(holder);
        }

        public static void PGeometryNode_Delete(PGeometryNode* holder)
        {
            Delete(holder);
        }

        public static SubMesh* SubMesh_New(float* positions, int positionCount, uint* indices, int indexCount)
        {
            MeshDataObject* data = New(new MeshDataObject { Positions = Copy(positions, positionCount), Indices = Copy(indices, indexCount) });
            SubMeshObject* subMesh = New(new SubMeshObject { MeshData = (long)data, Box = Empty() });
            Extend(&subMesh->Box, (long)subMesh);
            return Hold<SubMesh>(subMesh);
        }

        public static void SubMesh_Delete(SubMesh* holder)
        {
            if (holder != null)
            {
                MeshDataObject* data = (MeshDataObject*)((SubMeshObject*)*(long*)holder)->MeshData;
                NativeMemory.Free(data->Positions.Items);
                NativeMemory.Free(data->Indices.Items);
                NativeMemory.Free(data);
            }
            Delete(holder);
        }

        public static long* SubMesh_GetMeshData(long self)
        {
            return &((SubMeshObject*)self)->MeshData;
        }

        public static Vector<float>* MeshData_GetPositions(long self)
        {
            return &((MeshDataObject*)self)->Positions;
        }

        public static Vector<uint>* MeshData_GetIndices(long self)
        {
            return &((MeshDataObject*)self)->Indices;
        }

        public static BoundingBoxf* SubMesh_GetBoundingBox_Prop(long self)
        {
            return &((SubMeshObject*)self)->Box;
        }

        public static int SubMesh_Repair(long self)
        {
            MeshDataObject* data = (MeshDataObject*)((SubMeshObject*)self)->MeshData;
            uint vertexCount = (uint)(data->Positions.Count / 3);
            uint* indices = data->Indices.Items;
            int triangles = data->Indices.Count / 3;
            int kept = 0;
            for (int t = 0; t < triangles; t++)
            {
                uint a = indices[3 * t], b = indices[3 * t + 1], c = indices[3 * t + 2];
                if (a != b && b != c && a != c && a < vertexCount && b < vertexCount && c < vertexCount)
                {
                    indices[3 * kept] = a;
                    indices[3 * kept + 1] = b;
                    indices[3 * kept + 2] = c;
                    kept++;
                }
            }
            data->Indices.Count = 3 * kept;
            if (kept == triangles)
            {
                return (int)EnumMeshRepairResult.Unchanged;
            }
            return (int)(kept == 0 ? EnumMeshRepairResult.Failed : EnumMeshRepairResult.Repaired);
        }

        public static Solid* Solid_New()
        {
            return Hold<Solid>(New(new SolidObject()));
        }

        public static void Solid_Delete(Solid* holder)
        {
            if (holder != null)
            {
                NativeMemory.Free(((SolidObject*)*(long*)holder)->Faces.Items);
            }
            Delete(holder);
        }

        public static void Solid_AddFace(long self, global::std.I_SubMesh* face)
        {
            Vector<long>* faces = &((SolidObject*)self)->Faces;
            faces->Items = (long*)NativeMemory.Realloc(faces->Items, (nuint)((faces->Count + 1) * sizeof(long)));
            faces->Items[faces->Count++] = *(long*)face;
        }

        public static Scene* Scene_New(long* meshes, int meshCount)
        {
            SceneObject* scene = New(new SceneObject { Untransformed = Empty() });
            for (int i = 0; i < meshCount; i++)
            {
                Extend(&scene->Untransformed, meshes[i]);
            }
            scene->Box = scene->Untransformed;
            return Hold<Scene>(scene);
        }

        public static void Scene_Delete(Scene* holder)
        {
            Delete(holder);
        }

        public static BoundingBoxf* Scene_GetBoundingBox_Prop(long self)
        {
            return &((SceneObject*)self)->Box;
        }

        public static void Scene_ComputeTransform(long self, float worldSize, bool center)
        {
            // Scales the untransformed box so that its largest side is worldSize and, when center
            // is set, moves its middle to the origin.
            SceneObject* scene = (SceneObject*)self;
            BoundingBoxf box = scene->Untransformed;
            float scale = worldSize / Math.Max(box.MaxX - box.MinX, Math.Max(box.MaxY - box.MinY, box.MaxZ - box.MinZ));
            float x = center ? (box.MinX + box.MaxX) / 2 : 0;
            float y = center ? (box.MinY + box.MaxY) / 2 : 0;
            float z = center ? (box.MinZ + box.MaxZ) / 2 : 0;
            scene->Box = new BoundingBoxf { MinX = (box.MinX - x) * scale, MinY = (box.MinY - y) * scale, MinZ = (box.MinZ - z) * scale, MaxX = (box.MaxX - x) * scale, MaxY = (box.MaxY - y) * scale, MaxZ = (box.MaxZ - z) * scale };
        }

        public static Material* Material_New(int color, int ambient, int emissive, int specular, float shininess, float opacity, bool doubleSide, bool polygonOffset, bool metal, float bumpScale, float reflectivity, float refractionRatio, float roughness, float metalness, float imageFade)
        {
            return Hold<Material>(New(new MaterialObject
            {
                Color = color,
                Ambient = ambient,
                Emissive = emissive,
                Specular = specular,
                Shininess = shininess,
                Opacity = opacity,
                DoubleSide = doubleSide,
                PolygonOffset = polygonOffset,
                Metal = metal,
                BumpScale = bumpScale,
                Reflectivity = reflectivity,
                RefractionRatio = refractionRatio,
                Roughness = roughness,
                Metalness = metalness,
                ImageFade = imageFade
            }));
        }

        public static void Material_Delete(Material* holder)
        {
            Delete(holder);
        }

        public static int* Material_GetColor_Prop(long self)
        {
            return &((MaterialObject*)self)->Color;
        }

        public static int* Material_GetAmbient_Prop(long self)
        {
            return &((MaterialObject*)self)->Ambient;
        }

        public static int* Material_GetEmissive_Prop(long self)
        {
            return &((MaterialObject*)self)->Emissive;
        }

        public static int* Material_GetSpecular_Prop(long self)
        {
            return &((MaterialObject*)self)->Specular;
        }

        public static float* Material_GetShininess_Prop(long self)
        {
            return &((MaterialObject*)self)->Shininess;
        }

        public static float* Material_GetOpacity_Prop(long self)
        {
            return &((MaterialObject*)self)->Opacity;
        }

        public static bool* Material_GetDoubleSide_Prop(long self)
        {
            return &((MaterialObject*)self)->DoubleSide;
        }

        public static bool* Material_GetPolygonOffset_Prop(long self)
        {
            return &((MaterialObject*)self)->PolygonOffset;
        }

        public static bool* Material_GetMetal_Prop(long self)
        {
            return &((MaterialObject*)self)->Metal;
        }

        public static float* Material_GetBumpScale_Prop(long self)
        {
            return &((MaterialObject*)self)->BumpScale;
        }

        public static float* Material_GetReflectivity_Prop(long self)
        {
            return &((MaterialObject*)self)->Reflectivity;
        }

        public static float* Material_GetRefractionRatio_Prop(long self)
        {
            return &((MaterialObject*)self)->RefractionRatio;
        }

        public static float* Material_GetRoughness_Prop(long self)
        {
            return &((MaterialObject*)self)->Roughness;
        }

        public static float* Material_GetMetalness_Prop(long self)
        {
            return &((MaterialObject*)self)->Metalness;
        }

        public static float* Material_GetImageFade_Prop(long self)
        {
            return &((MaterialObject*)self)->ImageFade;
        }

        public static Texture* Texture_New(bool uRepeat, bool vRepeat, bool alphaChannel, float wAngle, float depth)
        {
            return Hold<Texture>(New(new TextureObject { URepeat = uRepeat, VRepeat = vRepeat, AlphaChannel = alphaChannel, WAngle = wAngle, Depth = depth }));
        }

        public static void Texture_Delete(Texture* holder)
        {
            Delete(holder);
        }

        public static bool* Texture_GetURepeat_Prop(long self)
        {
            return &((TextureObject*)self)->URepeat;
        }

        public static bool* Texture_GetVRepeat_Prop(long self)
        {
            return &((TextureObject*)self)->VRepeat;
        }

        public static bool* Texture_GetAlphaChannel_Prop(long self)
        {
            return &((TextureObject*)self)->AlphaChannel;
        }

        public static float* Texture_GetWAngle_Prop(long self)
        {
            return &((TextureObject*)self)->WAngle;
        }

        public static float* Texture_GetDepth_Prop(long self)
        {
            return &((TextureObject*)self)->Depth;
        }

        public static void Line_Delete(Line* holder)
        {
            Delete(holder);
        }

        public static void HermiteSplineDivideResult_Delete(HermiteSplineDivideResult* holder)
        {
            Delete(holder);
        }

        public static HermiteSpline* HermiteSpline_New(Vector3d* ctrlPoints, int ctrlPointCount, Vector3d* tangents, int tangentCount, double* parameters, int parameterCount)
        {
            return Hold<HermiteSpline>(New(new SplineObject { CtrlPoints = Copy(ctrlPoints, ctrlPointCount), Tangents = Copy(tangents, tangentCount), Parameters = Copy(parameters, parameterCount) }));
        }

        public static void HermiteSpline_Delete(HermiteSpline* holder)
        {
            if (holder != null)
            {
                SplineObject* spline = (SplineObject*)*(long*)holder;
                NativeMemory.Free(spline->CtrlPoints.Items);
                NativeMemory.Free(spline->Tangents.Items);
                NativeMemory.Free(spline->Parameters.Items);
            }
            Delete(holder);
        }

        public static Vector<Vector3d>* HermiteSpline_GetCtrlPoints(long self)
        {
            return &((SplineObject*)self)->CtrlPoints;
        }

        public static Vector<Vector3d>* HermiteSpline_GetTangetns(long self)
        {
            return &((SplineObject*)self)->Tangents;
        }

        public static Vector<double>* HermiteSpline_GetParameters(long self)
        {
            return &((SplineObject*)self)->Parameters;
        }
    }
}

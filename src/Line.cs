/*
 * Wraps three native geometry objects in disposable managed classes, each owning one pointer to
 * its native object. A HermiteSpline is built by pinning its control points, tangents and
 * parameters for one native constructor call, and its getters read those arrays back through the
 * same pointer. Each class releases its native object with its delete call, from Dispose or, if
 * Dispose never ran, from the finalizer, and then sets the pointer to null.
 */
using System;
using System.Runtime.InteropServices;

namespace Braletor.ModelDrive
{
    public partial class Line : IDisposable
    {
        /// <summary>
        /// Native object owned by this wrapper; it is released by _Destroy and is null after that.
        /// </summary>
        internal unsafe ModelDriveLib.Line *m_Holder;
        
        internal unsafe ModelDriveLib.Line *GetHolder()
        {
            return m_Holder;
        }
        
        /// <summary>
        /// Returns the same address as the holder, only retyped as the interface pointer, with no
        /// offset or conversion applied.
        /// </summary>
        internal unsafe global::std.I_Line *GetImpl()
        {
            return (global::std.I_Line *) m_Holder;
        }
        
        /// <summary>
        /// Setting the field to null after the delete means later reads through the wrapper find a
        /// null pointer and not the released address.
        /// </summary>
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.Line_Delete(m_Holder);
            m_Holder = null;
        }
        
        /// <summary>
        /// Both branches make the same release, so explicit disposal and finalization end the same
        /// way.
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
            // Suppressing finalization after the release keeps the finalizer from deleting the
            // native object a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called, releasing the native object during garbage
        /// collection.
        /// </summary>
        ~Line()
        {
            Dispose(false);
        }
    }
    
    public partial class HermiteSplineDivideResult : IDisposable
    {
        internal unsafe ModelDriveLib.HermiteSplineDivideResult *m_Holder;
        
        internal unsafe ModelDriveLib.HermiteSplineDivideResult *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_HermiteSplineDivideResult *GetImpl()
        {
            return (global::std.I_HermiteSplineDivideResult *) m_Holder;
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.HermiteSplineDivideResult_Delete(m_Holder);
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

        ~HermiteSplineDivideResult()
        {
            Dispose(false);
        }
    }
    
    public partial class HermiteSpline : IDisposable
    {
        internal unsafe ModelDriveLib.HermiteSpline *m_Holder;
        
        internal unsafe ModelDriveLib.HermiteSpline *GetHolder()
        {
            return m_Holder;
        }
        
        internal unsafe global::std.I_HermiteSpline *GetImpl()
        {
            return (global::std.I_HermiteSpline *) m_Holder;
        }

        /// <summary>
        /// A null array makes its Length read throw. An empty array is pinned as a null pointer and
        /// passed with length 0.
        /// </summary>
        public unsafe HermiteSpline(Vector3d[] ctrlPoints, Vector3d[] tangents, double[] parameters)
        {
            fixed (Vector3d* c = ctrlPoints, t = tangents)
            fixed (double* p = parameters)
            {
                // Each array's length travels with its pointer, so the native side gets the
                // control point, tangent and parameter counts separately. The arrays stay pinned
                // only until this call returns.
                m_Holder = ModelDriveLib.Module.HermiteSpline_New(c, ctrlPoints.Length, t, tangents.Length, p, parameters.Length);
            }
        }
        
        public unsafe Vector3d[] CtrlPoints
        {
            // Passes the first 64-bit value stored at the holder, not the holder address, as the
            // handle; the other getters read it the same way.
            get { return ModelDriveLib.Module.ToManaged(ModelDriveLib.Module.HermiteSpline_GetCtrlPoints(*(long*)m_Holder)); }
        }

        public unsafe Vector3d[] Tangetns
        {
            get { return ModelDriveLib.Module.ToManaged(ModelDriveLib.Module.HermiteSpline_GetTangetns(*(long*)m_Holder)); }
        }

        public unsafe double[] Parameters
        {
            get { return ModelDriveLib.Module.ToManaged(ModelDriveLib.Module.HermiteSpline_GetParameters(*(long*)m_Holder)); }
        }
        
        private unsafe void _Destroy()
        {
            ModelDriveLib.Module.HermiteSpline_Delete(m_Holder);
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

        ~HermiteSpline()
        {
            Dispose(false);
        }
    }
}

using System;

using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net.ASiC
{
    /// <summary>
    /// Base class of all ASiC compontens (document and signature)
    /// </summary>
    public class ASiCObject
    {
        /// <summary>
        /// Object's handle from C API
        /// </summary>
        protected UInt32 mHandle;

        /// <summary>
        /// Parent container object
        /// </summary>
        protected ASiCContainer mContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ASiCObject"/> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="container">The container.</param>
        internal ASiCObject(UInt32 handle, ASiCContainer container)
        {
            // A handle equal to XS_INVALID_HANDLE is rejected here, so every live object holds a
            // handle returned by the engine.
            if (handle == XSignSession.XS_INVALID_HANDLE)
                throw new ArgumentException("invalid handle");

            // Every object needs its parent: CanDo and the list helpers go through mContainer.
            if(container == null)
                throw new ArgumentNullException("container");


            // The handle is fixed for the object's lifetime; equality and hashing depend on it.
            mHandle = handle;
            mContainer = container;
        }

        /// <summary>
        /// Gets the container.
        /// </summary>
        /// <value>
        /// The container.
        /// </value>
        public Dalbetec.XSign4Net.ASiC.IASiCContainer Container
        {
            get { return mContainer; }
        }

        /// <summary>
        /// Throws once the object is removed or the container is disposed, so such objects cannot
        /// be used as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            CanDo();
            return mHandle.GetHashCode();
        }

        /// <summary>
        /// Two wrappers are equal when they hold the same native handle, even if they are separate
        /// instances.
        /// </summary>
        public override bool Equals(object obj)
        {
            CanDo();

            ASiCObject that = obj as ASiCObject;

            if (that == null)
                return false;

            return mHandle == that.mHandle;
        }

        /// <summary>
        /// Gets the object's handle.
        /// </summary>
        internal UInt32 Handle
        {
            // Internal access to the handle, so the container can pass it back to native calls.
            get { return mHandle; }
        }

        /// <summary>
        /// Checks this instance for validity. Raises exception in case of error.
        /// </summary>
        protected void CanDo()
        {
            // Remove sets mContainer to null, so a removed object fails here before any native
            // call is made on its handle.
            if (mContainer == null)
                throw new InvalidOperationException("This object has been removed from the ASiC container!");
                        
            // Disposing the container disposes the native objects, so handles of its children must
            // not be used afterwards.
            if (mContainer.Disposed)
                throw new ObjectDisposedException("Parent ASiCContainer object already disposed!");
        }

        /// <summary>
        /// Converts to interop struct
        /// </summary>
        internal XSI_ATTRIBUTES_2 XS_GetInformation()
        {
            // Reads the attribute block for this handle; the second argument is passed as given to
            // the helper.
            return XSInformationUtils.XS_GetInformation<XSI_ATTRIBUTES_2>(mHandle, 32u);
        }

    }
}

using System;

namespace GallaRen.JSON
{
    /// <summary>
    /// Provides JSON encoding and decoding
    /// </summary>
    public class CsJsonObject
    {
        /// <summary>
        /// Gibt den kodierten String zurück
        /// </summary>
        public string EncodedString { get; set; }
        /// <summary>
        /// Interner Speicher für dekodiertes Objekt
        /// </summary>
        object managedObject;

        /// <summary>
        /// Constructor
        /// </summary>
        public CsJsonObject() {
        }

        /// <summary>
        /// Static method: Returns a CsJsonObject managed object if the passed in 
        /// collection is not null
        /// </summary>
        public static T Get<T>(CsJsonObject jsonObj) where T : class {
            // A missing wrapper counts as no object.
            if (jsonObj == null) {
                return null;
            }
            return jsonObj.Get<T>();
        }
        /// <summary>
        /// Static method: Sets the ManagedObject on a collection or creates a new one
        /// </summary>
        public static CsJsonObject Set<T>(CsJsonObject jsonObj, T obj) where T : class {
            // Creates the wrapper on demand, so callers can pass a field that may still be null.
            if (jsonObj == null) {
                jsonObj = new CsJsonObject();
            }
            jsonObj.Set<T>(obj);
            return jsonObj;
        }

        /// <summary>
        /// Creates a new CsJsonObject and it initializes with the passed in object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static CsJsonObject Create<T>(T obj) where T : class {
            return CsJsonObject.Set<T>(null, obj);
        }

        /// <summary>
        /// Returns a managed type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T Get<T>() where T : class {
            return this.GetNotCached<T>();
        }
        /// <summary>
        /// Decodes the JSON string back to a .NET object.
        /// </summary>
        /// <typeparam name="T">Return type</typeparam>
        /// <returns></returns>        
        public T GetNotCached<T>() where T : class {
            // An empty or missing text decodes to null instead of throwing.
            if(string.IsNullOrEmpty(this.EncodedString))
                return null;
            JSON fj = JSON.Instance;
            fj.UseSerializerExtension = false;
            try {
                managedObject = fj.ToObject<T>(EncodedString);
                return managedObject as T;
            }
            catch (Exception ex) {
                // readable output for debugging
                throw new Exception (
                    string.Format ("Kann Objekt nicht decodieren: \n\nJSON:\n{0}", EncodedString), ex);
            }
        }
        /// <summary>
        /// Encodes the specified object into a JSON string.
        /// </summary>
        /// <param name="obj"></param>        
        public void Set<T>(T obj) where T : class {
            // The object is encoded at once; later changes to it are stored only after another
            // Update.
            this.managedObject = obj;
            Update();
        }
        /// <summary>
        /// Updates the JSON encoded string
        /// </summary>
        public void Update() {
            if (this.managedObject == null) {
                EncodedString = null;
                return;
            }
            try {
                EncodedString = JSON.Instance.ToJSON(managedObject, false);
            }
            catch (Exception ex) {
                throw new Exception ("Kann das übergebene Objekt nicht in JSON konvertieren", ex);
            }
        }
    }
}

/*
 * Copies property values from one object to another of the same type through reflection, and
 * caches the list of copyable properties per type so the reflection work runs once per type. A
 * property qualifies when it has both a getter and a setter of any visibility. It must also either
 * carry no AutoCopyAttribute or carry one whose AllowCopy is true.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using GallaRen.Caching;

namespace LorroMex.Helper
{
    public class FmCopyObjectProperties
    {
        static FmCache<List<PropertyInfo>, Type> propertyCache = new FmCache<List<PropertyInfo>, Type>();

        public static void Copy<T>(T destinationObject, T sourceObject)
        {
            // The type comes from the generic argument, not from the runtime objects, so a derived
            // object passed as its base type has only the base type's properties copied.
            List<PropertyInfo> props = GetPropertiesToCopy(typeof(T));

            Copy(destinationObject, sourceObject, props);
        }

        private static void Copy<T>(T destinationObject, T sourceObject, List<PropertyInfo> props)
        {
            foreach (PropertyInfo prop in props)
            {
                object value = prop.GetValue(sourceObject, null);
                // Values are assigned as they are, so reference-typed properties end up pointing
                // at the same objects as in the source.
                prop.SetValue(destinationObject, value, null);
            }
        }

        private static List<PropertyInfo> GetPropertiesToCopy(Type type)
        {
            if(propertyCache.ContainsKey(type))
                return propertyCache.GetValue(type);


            List<PropertyInfo> props = GetPropertiesToCopyWithoutCache(type);

            propertyCache.SetValue(type, props);
            
            return props;
        }

        private static List<PropertyInfo> GetPropertiesToCopyWithoutCache(Type type)
        {
            List<PropertyInfo> resultProps = new List<PropertyInfo>();

            PropertyInfo[] propArray = type.GetProperties();

            foreach(PropertyInfo prop in propArray)
            {
                if (prop.GetSetMethod(true) == null)
                    continue;
                
                if (prop.GetGetMethod(true) == null)
                    continue;

                if (!CheckCopyAttribute(prop))
                    continue;



                resultProps.Add(prop);
            }
            
            return resultProps;

        }

        private static bool CheckCopyAttribute(PropertyInfo prop)
        {
            object[] attribs = prop.GetCustomAttributes(typeof(GallaRen.AutoCopyAttribute), true);

            if (attribs == null || attribs.Length == 0)
                return true;

            GallaRen.AutoCopyAttribute attrib = attribs[0] as GallaRen.AutoCopyAttribute;

            if(attrib == null)
                return true;

            return attrib.AllowCopy;
        }

        
    }
}

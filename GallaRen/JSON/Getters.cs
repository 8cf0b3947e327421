/*
 * Pairs a member name with its getter delegate and property type.
 */
using System;

namespace GallaRen.JSON
{
    class Getters
    {
        public string Name;
        public JSON.GenericGetter Getter;
        public Type propertyType = null;
    }
}

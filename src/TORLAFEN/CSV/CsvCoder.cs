using System;

namespace TORLAFEN.CSV {
    /**
     * Defines the getter function for a string field on a type.
     * @param obj an instance of the type
     * @return the current value of the field
     */
    public delegate String FieldGetter<in T>(T obj);

    /**
     * Defines the setter function for a string field on a type.
     * @param obj an instance of the type
     * @param value the value the field should be set to
     */
    public delegate void FieldSetter<in T>(T obj, String value);
}

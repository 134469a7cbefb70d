/*
 * Hands the component model a TimeSeriesTypeDescriptor for each requested type and instance, which
 * then supplies their type descriptions.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.Chart.Details
{
    class TimeSeriesTypeDescriptionProvider : TypeDescriptionProvider
    {
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new TimeSeriesTypeDescriptor(objectType, instance);
        }
    }
}

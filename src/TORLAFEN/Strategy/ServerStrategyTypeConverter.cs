/*
 * Lets a property grid show each server strategy parameter as an editable property of
 * ServerStrategyContainer. The converter creates one ParamPropertyDescriptor per parameter. Each
 * descriptor reads and writes its value through the container's indexer by name and maps the
 * parameter's declared type to a CLR type. It shows the name with its camel casing expanded, under
 * one category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using TORLAFEN.Data;

namespace TORLAFEN.Strategy
{
    internal class ServerStrategyTypeConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Builds one descriptor per server parameter, each given its parameter up front.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Assumes the edited object is a ServerStrategyContainer; any other object causes an
            // InvalidCastException.
            var list = new List<API.Strategies.Info.ServerStrategyParam>(((ServerStrategyContainer) value).Params);
            return new PropertyDescriptorCollection(list.ConvertAll(param => new ParamPropertyDescriptor(param)).ToArray<PropertyDescriptor>());
        }
    }

    internal class ParamPropertyDescriptor : PropertyDescriptor
    {
        private API.Strategies.Info.ServerStrategyParam _param;

        /// <summary>
        /// With this constructor alone, _param stays null, so PropertyType and Description throw
        /// until GetValue has run.
        /// </summary>
        public ParamPropertyDescriptor(string name) : base(name, null)
        {
        }

        public ParamPropertyDescriptor(API.Strategies.Info.ServerStrategyParam param) : this(param.Name)
        {
            _param = param;
        }

        public override Type ComponentType => typeof (ServerStrategyContainer);

        public override bool IsReadOnly => false;

        /// <summary>
        /// _param is set at construction when the parameter is supplied, and refreshed by GetValue.
        /// </summary>
        public override Type PropertyType => ParamTypeToRealType(_param.Type);

        public override string DisplayName => Tools.ExpandCamelCasing(Name);

        public override string Description => _param.Description;

        public override string Category => "Strategy parameters";

        /// <summary>
        /// Resetting is not offered, which matches the empty ResetValue.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Parameter types outside the listed cases are shown as plain object.
        /// </summary>
        private static Type ParamTypeToRealType(ServerStrategyParamType type)
        {
            switch (type)
            {
                case ServerStrategyParamType.Bool:
                    return typeof (bool);
                case ServerStrategyParamType.Integer:
                    return typeof (int);
                case ServerStrategyParamType.Long:
                    return typeof (long);
                case ServerStrategyParamType.Double:
                    return typeof (double);
                case ServerStrategyParamType.DateTime:
                    return typeof (DateTime);
                case ServerStrategyParamType.String:
                    return typeof (string);
                default:
                    return typeof (object);
            }
        }

        public override object GetValue(object component)
        {
            var container = (ServerStrategyContainer) component;
            // Re-reads the parameter by name from this component, so the descriptor follows the
            // container it last read.
            _param = container.Params[Name];
            return container[Name];
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            ((ServerStrategyContainer) component)[Name] = value;
        }

        /// <summary>
        /// Values are always reported as differing from their defaults, so every parameter is
        /// treated as worth persisting.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }
    }
}

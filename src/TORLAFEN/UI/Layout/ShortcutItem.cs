/*
 * Serializable record of one action's shortcut binding: the action name, its localized text,
 * whether it is local, and the key combination. The Shortcut field itself carries no
 * XmlSerializable mark; it is stored through Keys, as the converter's text form, and through
 * KeysCode, as its integer value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.UI.Layout
{
    public class ShortcutItem
    {
        [XmlSerializable]
        public string Action;

        [XmlSerializable]
        public string ActionText;

        [XmlSerializable]
        [DefaultValue(false)]
        public bool IsLocal;
        
        public Keys Shortcut;

        public ShortcutItem()
        { }

        public ShortcutItem(TORLAFEN.UI.Actions.Action Action)
        {
            this.Action = Action.Name;
            Shortcut = Action.Shortcut;
            ActionText = Action.LocalizedText;
            IsLocal = Action.IsLocal;
        }

        [XmlSerializable]
        public string Keys
        {
            get { return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(Shortcut); }

            set
            {
                // Text the Keys converter cannot parse is ignored and leaves Shortcut unchanged.
                try
                {
                    Keys code = (Keys) TypeDescriptor.GetConverter(typeof (Keys)).ConvertFrom(value);
                    Shortcut = code;
                }
                catch (Exception)
                { }
            }
        }

        [XmlSerializable]
        public int KeysCode
        {
            get { return (int) Shortcut; }
            set { Shortcut = (Keys) value; }
        }
    }
}

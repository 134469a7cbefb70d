using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TORLAFEN.UI.Controls
{
    /// <summary>
    /// Permits saving and restoring custom colors in the Windows Forms Color Picker
    /// </summary>
    public class ColorEditorEx : ColorEditor
    {
        /// <summary>
        /// Created on first edit and then reused, so the palette persists across drop-downs of this
        /// editor.
        /// </summary>
        private ColorUIEx _ColorUI;

        /// <summary>
        /// Displays the Windows Forms Color Picker dialog box
        /// </summary>
        /// <returns>
        /// The color the user selected, or <see cref="Color.Empty"/> if the value did not change
        /// </returns>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    if (_ColorUI == null)
                    {
                        _ColorUI = new ColorUIEx(this);
                    }

                    // Stored colors are pushed into the palette before Start, so the drop-down
                    // opens with them. A missing or empty stored list leaves the palette's own
                    // colors.
                    StoredColorEditor.CustomColorConfig config = StoredColorEditor.CustomColors;

                    if (config != null)
                    {
                        int[] colors = config.Colors;

                        if (colors != null && colors.Length > 0)
                        {
                            _ColorUI.CustomColors = colors;
                        }
                    }

                    _ColorUI.Start(service, value);

                    service.DropDownControl(_ColorUI.Control);

                    // Color.Empty from the picker means no choice was made, so the incoming value
                    // is returned unchanged.
                    if (_ColorUI.Value != null && (Color)_ColorUI.Value != Color.Empty)
                    {
                        value = _ColorUI.Value;
                    }

                    // End must run before UpdateCustomColors, because End is what copies the
                    // palette's colors back into _CustomColors.
                    _ColorUI.End();

                    UpdateCustomColors();
                }
            }

            return value;
        }

        /// <summary>
        /// Writes to the store only when the length or any entry differs from what is stored.
        /// </summary>
        private void UpdateCustomColors()
        {
            if (_ColorUI != null)
            {
                int[] customColors = _ColorUI.CustomColors;
                StoredColorEditor.CustomColorConfig config = StoredColorEditor.CustomColors;

                if (config != null)
                {
                    // customColors is always _MaxColors long here, so a stored array of any other
                    // length is replaced.
                    int count = customColors.Length;
                    int[] storedColors = config.Colors;
                    bool bUpdate = storedColors == null || storedColors.Length != count;

                    for (int i = 0; i < count && !bUpdate; i++)
                    {
                        bUpdate = storedColors[i] != customColors[i];
                    }

                    if (bUpdate)
                    {
                        StoredColorEditor.CustomColors.Colors = customColors;
                    }
                }

            }
        }

        /// <summary>
        /// Provides access to the inner ColorUI of the base class by using Reflection
        /// </summary>
        internal class ColorUIEx
        {
            /// <summary>
            /// Number of custom slots. Longer arrays are truncated when set, and shorter ones are
            /// padded with white when read.
            /// </summary>
            private const int _MaxColors = 16;
            private System.Drawing.Color[] _CustomColors;

            /// <summary>
            /// Provides access to the inner control
            /// </summary>
            readonly System.Windows.Forms.Control _Control;

            /// <summary>
            /// Provides access to the PaletteControl
            /// </summary>
            readonly System.Windows.Forms.Control _PaletteControl;

            /// <summary>
            /// Provides access to the Start method
            /// </summary>
            readonly MethodInfo _StartMethodInfo;

            /// <summary>
            /// Provides access to the End method
            /// </summary>
            readonly MethodInfo _EndMethodInfo;

            /// <summary>
            /// Provides access to the Value property
            /// </summary>
            readonly PropertyInfo _ValuePropertyInfo;

            /// <summary>
            /// Provides access to the CustomColors field
            /// </summary>
            readonly FieldInfo _CustomColorsFieldInfo;

            /// <summary>
            /// The inner control
            /// </summary>
            public Control Control
            {
                get { return _Control; }
            }

            /// <summary>
            /// The value the user selected
            /// </summary>
            public Object Value
            {
                get { return _ValuePropertyInfo.GetValue(_Control, new Object[0]); }
            }

            /// <summary>
            /// The values of the displayed custom colors
            /// </summary>
            internal int[] CustomColors
            {
                get
                {
                    // Values are OLE colors, which put blue in the high byte. For example, pure
                    // red (255,0,0) becomes 0x0000FF. _CustomColors must already be filled by End
                    // or the setter.
                    int[] customColors = new int[_MaxColors];
                    int count = _CustomColors.Length;

                    for (int i = 0; i < _MaxColors; i++)
                    {
                        customColors[i] = ColorTranslator.ToOle((i < count) ? _CustomColors[i] : Color.White);
                    }

                    return customColors;
                }
                set
                {
                    if (value == null)
                    {
                        _CustomColors = null;
                    }
                    else
                    {
                        int count = Math.Min(value.Length, _MaxColors);
                        Color[] customColors = new Color[count];

                        for (int i = 0; i < count; i++)
                        {
                            customColors[i] = ColorTranslator.FromOle(value[i]);
                        }

                        // Without the palette's private field nothing is stored, and _CustomColors
                        // keeps its previous value.
                        if (_CustomColorsFieldInfo != null)
                        {
                            _CustomColors = customColors;
                            _CustomColorsFieldInfo.SetValue(_PaletteControl, customColors);
                            // Repaints the palette with the new colors.
                            _PaletteControl.Refresh();
                        }
                    }
                }
            }

            /// <summary>
            /// Creates and initializes an instance
            /// </summary>
            public ColorUIEx(ColorEditorEx colorEditor)
            {
                Type colorEditorType = typeof(ColorEditor);
                // Depends on the non-public ColorEditor.ColorUI type and its constructor taking a
                // ColorEditor. Construction throws instead of producing a partly built wrapper
                // when that constructor is absent.
                Type colorUIType = colorEditorType.GetNestedType("ColorUI", BindingFlags.NonPublic | BindingFlags.CreateInstance);
                ConstructorInfo ctor = colorUIType.GetConstructor(new Type[] { typeof(ColorEditor) });

                if (ctor == null)
                {
                    throw new InvalidOperationException("Constructor for ColorUI not found");
                }

                _Control = (Control)ctor.Invoke(new Object[] { colorEditor });
                Type controlType = _Control.GetType();

                _StartMethodInfo = controlType.GetMethod("Start");
                _EndMethodInfo = controlType.GetMethod("End");
                _ValuePropertyInfo = controlType.GetProperty("Value");

                // Assumes the first child is a TabControl whose first page holds the palette as
                // its first control.
                TabControl tabControl = (TabControl)_Control.Controls[0];

                _PaletteControl = tabControl.TabPages[0].Controls[0];
                _CustomColorsFieldInfo = _PaletteControl.GetType().GetField("customColors", BindingFlags.NonPublic | BindingFlags.Instance);
            }

            /// <summary>
            /// Prepares the control to be dropped down
            /// </summary>
            public void Start(IWindowsFormsEditorService service, Object value)
            {
                _StartMethodInfo.Invoke(_Control, new Object[] { service, value });
            }

            /// <summary>
            /// Commits any changed state and cleans up
            /// </summary>
            public void End()
            {
                _EndMethodInfo.Invoke(_Control, new Object[0]);

                if (_CustomColorsFieldInfo != null)
                {
                    // Read back after End so colors the user edited in the palette are kept. A
                    // field of any other type yields null.
                    _CustomColors = _CustomColorsFieldInfo.GetValue(_PaletteControl) as Color[];
                }
            }
        }
    }
}

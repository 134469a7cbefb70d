using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
  /// <summary>
  /// Extends and overcomes several aspects of the <see cref="RichTextBox"/>.
  /// </summary>
  /// <remarks>SetSelectionLink functionality is based on: https://www.codeproject.com/Articles/21486/Enhanced-RichTextBox</remarks>
  public class ScrollableRichTextBox : RichTextBox
  {
    #region Constants Declaration Section
    /// <summary>
    /// Zero-width joiner placed after the first character and at the end of a marked run;
    /// FindByMarker pairs two occurrences to locate the run, so appended text must not already
    /// contain it as a user marker.
    /// </summary>
    private const string _UrlMarker = "\u200D";

    private const string _UrlPattern = @"((ht|f)tp(s?)):\/\/[\w\-_]+(\.[\w\-_]+)+([\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])";
    #endregion

    #region Structures Declaration Section
#pragma warning disable 169
    /// <summary>
    /// Field order and packing must match the native CHARFORMAT2 layout because cbSize is taken
    /// from Marshal.SizeOf and the control reads fields by offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct CHARFORMAT2A
    {
      public int cbSize;
      public int dwMask;
      public int dwEffects;
      public int yHeight;
      public int yOffset;
      public int crTextColor;
      public byte bCharSet;
      public byte bPitchAndFamily;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] 
      public string szFaceName;
      public short wWeight;
      public short sSpacing;
      public int crBackColor;
      public int lcid;
      public int dwReserved;
      public short sStyle;
      public short wKerning;
      public byte bUnderlineType;
      public byte bAnimation;
      public byte bRevAuthor;

    }

    /// <summary>
    /// Field order and packing must match the native PARAFORMAT2 layout; rgxTabs must stay at 32
    /// entries or every later field shifts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct PARAFORMAT
    {
      public int cbSize;
      public uint dwMask;
      public short wNumbering;
      public short wReserved;
      public int dxStartIndent;
      public int dxRightIndent;
      public int dxOffset;
      public short wAlignment;
      public short cTabCount;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] 
      public int[] rgxTabs;
      public int dySpaceBefore;
      public int dySpaceAfter;
      public int dyLineSpacing;
      public short sStyle;
      public byte bLineSpacingRule;
      public byte bOutlineLevel;
      public short wShadingWeight;
      public short wShadingStyle;
      public short wNumberingStart;
      public short wNumberingStyle;
      public short wNumberingTab;
      public short wBorderSpace;
      public short wBorderWidth;
      public short wBorders;
    }
#pragma warning restore 169
    #endregion

    #region Win32 API Functions Declaration Section
    [DllImport("user32", CharSet = CharSet.Auto)]
    private static extern int SendMessage(
        HandleRef hWnd,
        int msg,
        int wParam,
        int lParam);

    [DllImport("user32", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(
        HandleRef hWnd,
        int msg,
        int wParam,
        IntPtr lParam);

    [DllImport("user32", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(
        HandleRef hWnd,
        int msg,
        int wParam,
        ref CHARFORMAT2A lParam);

    [DllImport("user32", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(
        HandleRef hWnd,
        int msg,
        int wParam,
        ref PARAFORMAT lParam);

    [DllImport("user32.dll")]
    private static extern int HideCaret(IntPtr hwnd);
    #endregion

    #region Constants Declaration Section
    private const int WM_USER = 0x0400;
    private const int EM_SETEVENTMASK = (WM_USER + 69);
    private const int EM_GETPARAFORMAT = (WM_USER + 61);
    private const int EM_REQUESTRESIZE = (WM_USER + 65);
    private const int EM_SETCHARFORMAT = (WM_USER + 68);
    private const int EM_SETPARAFORMAT = (WM_USER + 71);
    private const int EM_SETTYPOGRAPHYOPTIONS = (WM_USER + 202); // Typography Option property

    private const int WM_SETREDRAW = 0x000B;
    private const int SCF_SELECTION = 0x0001;
    private const int PFM_ALIGNMENT = 0x0008;
    private const int PFM_LINESPACING = 0x0100;
    private const int CF_LINK = 0x00000020;
    private const int WM_VSCROLL = 0x0115;
    private const int SB_BOTTOM = 7;

    private const int TO_ADVANCEDTYPOGRAPHY = 0x0001;
    //typography options for Windows XP and above
    #endregion

    #region Regular Expression Functionality
    private static readonly Regex _UrlRegex = new Regex(_UrlPattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);

    private static readonly Regex _TagRegex = new Regex(@"(<a.*?>.*?</a>)", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
    private static readonly Regex _TextRegex = new Regex(@"\s*<.*?>\s*", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
    private static readonly Regex _LinkRegex = new Regex(@"href=\""(.*?)\""", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
    #endregion

    #region Events Declaration Section
    public event EventHandler<ToolTipRequestEventArgs> LinkToolTipRequest;
    #endregion

    #region Variables Declaration Section
    //This structure will contain the event mask associated with the richedit control
    private int _EventMask;
    //This stores the current Lock Update state for the control
    private int _UpdateCount;
    private bool _ContentAutoSize;
    private bool _Remarking;
    #endregion

    #region Properties Declaration Section
    [DefaultValue(false)]
    public bool DetectUrls { get; set; }

    /// <summary>
    /// Gets or sets the current font used to display text in the control.
    /// </summary>
    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        base.Font = value;
        // Every setting of the Font will reset our unique character formatting
        RemarkUrls();
      }
    }

    /// <summary>
    /// Gets or sets the current text in the ScrollableRichTextBox.
    /// </summary>
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        // BeginUpdate and EndUpdate bracket the clear and the append so redraw happens once.
        try
        {
          BeginUpdate();
          // By first setting the text to nothing we clear the RichTextBox
          // of any previous paragraph styles, so setting the text
          // will be using default formatting
          base.Text = null;
          AppendText(value, false, Color.Empty, null);
        }
        finally
        {
          EndUpdate();
        }
      }
    }

    public new bool ReadOnly
    {
      get
      {
        return base.ReadOnly;
      }
      set
      {
        base.ReadOnly = value;
        if (!AlwaysShowCaret)
        {
          // A read-only box leaves TabStop equal to the new ReadOnly value.
          TabStop = value;
          if (base.ReadOnly)
          {
            HideCaret(Handle);
          }
        }
      }
    }

    [DefaultValue(false)]
    public bool AlwaysShowCaret { get; set; }

    // When enabled, the control requests its content size (EM_REQUESTRESIZE)
    // and resizes itself to it in OnContentsResized.
    [DefaultValue(false)]
    [DisplayName("AutoSize")]
    [Category("Layout")]
    public bool ContentAutoSize
    {
      get
      {
        return _ContentAutoSize;
      }
      set
      {
        if (_ContentAutoSize != value)
        {
          _ContentAutoSize = value;

          if (_ContentAutoSize)
          {
            // Send a resize request to resize the control
            SendMessage(new HandleRef(this, Handle), EM_REQUESTRESIZE, 0, IntPtr.Zero);
          }
        }
      }
    }

    [DefaultValue(TextAlign.Left)]
    public TextAlign SelectionAlignment
    {
      get
      {
        PARAFORMAT paraformat = new PARAFORMAT
                                  {
                                      cbSize = Marshal.SizeOf(typeof (PARAFORMAT))
                                  };
        
        // Send the EM_GETPARAFORMAT message to the control to retrieve 
        // the formatting for the current selection
        SendMessage(new HandleRef(this, Handle), EM_GETPARAFORMAT, 1, ref paraformat);

        // The alignment value is only trusted when the returned mask reports it; otherwise Left is
        // assumed.
        if ((paraformat.dwMask & PFM_ALIGNMENT) != 0)
          return (TextAlign)paraformat.wAlignment;
        
        // If the paragraph doesn't have a specific alignment then the default
        // alignment should be allied to the paragraph
        return TextAlign.Left;
      }

      set
      {
        // Create and initialize a PARAFORMAT struct
        PARAFORMAT paraformat = new PARAFORMAT();
        paraformat.cbSize = Marshal.SizeOf(paraformat);
        paraformat.dwMask = PFM_ALIGNMENT;
        paraformat.wAlignment = (short)value;

        SendMessage(new HandleRef(this, Handle), EM_SETPARAFORMAT, 1, ref paraformat);
      }
    }

    protected bool CanSelectText
    {
      get
      {
        // Selection stays allowed while an update is open so internal Select calls still work on a
        // read-only box.
        return _UpdateCount != 0 || AlwaysShowCaret || !ReadOnly;
      }
    }
    #endregion

    #region Private Variables Declaration Section
    private readonly ToolTip _ToolTip = new ToolTip();
    private readonly List<TextPosition> _Links = new List<TextPosition>();
    #endregion

    #region UI Methods Utilities

    public ScrollableRichTextBox()
    {
      AlwaysShowCaret = false;

      DetectUrls = false;
      base.DetectUrls = false;
    }

    public void AppendText(string text, bool scrollToEnd, Color color, Font font, string marker = null)
    {
      // A caller marker equal to the URL marker would make plain text look like links to
      // FindByMarker.
      if (_UrlMarker == marker) throw new ArgumentException("marker cannot be equals to the url marker");

      if (string.IsNullOrEmpty(text)) return;

      try
      {
        BeginUpdate();

        // Keeping only the last RichTextBox.MaxLength characters of text.
        if (text.Length > MaxLength) text = text.Substring(text.Length - MaxLength);
        while (TextLength + text.Length > MaxLength)
        {
          var s = Text;
          var i = s.IndexOf("\n");
          if (i < 0) i = s.Length - 1;
          Text = s.Substring(i + 1);
        }

        if (DetectUrls)
        {
          var matches = _UrlRegex.Matches(text);
          if (matches.Count > 0)
          {
            var startIndex = 0;
            foreach (Match match in matches)
            {
              var length = match.Length;
              var urlIndex = match.Index;
              var s = text.Substring(startIndex, urlIndex - startIndex);

              InternalAppendText(s, color, font, marker);
              InternalAppendText(match.Value, color, font, _UrlMarker);

              startIndex = urlIndex + length;
            }

            // When the last match ends the text nothing remains to append.
            if (startIndex < text.Length)
              text = text.Substring(startIndex);
            else return;
          }
        }

        if (!string.IsNullOrEmpty(text))
          InternalAppendText(text, color, font, marker);
      }
      finally
      {
        EndUpdate();

        // Scrolling runs after EndUpdate so it happens once redraw is back on.
        if (scrollToEnd)
          DoScrollToEnd();
      }
    }

    public void DoScrollToEnd()
    {
      if (Handle != IntPtr.Zero)
        SendMessage(new HandleRef(this, Handle), WM_VSCROLL, SB_BOTTOM, IntPtr.Zero);
    }
    #endregion

    #region Custom Features

    /// <summary>
    /// Gets the text positions of the marked text inside this instance using the specified marker. 
    /// This method can be used as enumerator.
    /// </summary>
    /// <param name="marker">The marker.</param>
    /// <returns></returns>
    public IEnumerable<TextPosition> GetMarkedPositions(string marker)
    {
      // The index and length are carried between calls; FindByMarker advances past the previous
      // run by adding length to startIndex.
      int startIndex = 0;
      int length = 0;
      while (FindByMarker(marker, ref startIndex, ref length))
      {
        yield return new TextPosition()
                            {
                                StartIndex = startIndex,
                                Length = length
                            };
      }
    }

    /// <summary>
    /// Prevents the control from painting until EndUpdate is called
    /// </summary>
    public void BeginUpdate()
    {
      // Only do this for the first Lock, as nested locks are supported
      if (_UpdateCount == 0)
      {
        // Stop redrawing
        _EventMask = SendMessage(new HandleRef(this, Handle), EM_SETEVENTMASK, 0, 0);
        SendMessage(new HandleRef(this, Handle), WM_SETREDRAW, 0, IntPtr.Zero);
      }

      // Increment the lock count
      _UpdateCount++;
    }

    /// <summary>
    /// Resumes normal painting of the control
    /// </summary>
    public void EndUpdate()
    {
      // Only do this when the lock count is 1 to support nested locks
      if (_UpdateCount > 0)
      {
        _UpdateCount--;
        if (_UpdateCount == 0)
        {
          // Turn on redrawing
          SendMessage(new HandleRef(this, Handle), WM_SETREDRAW, 1, IntPtr.Zero);
          SendMessage(new HandleRef(this, Handle), EM_SETEVENTMASK, 0, _EventMask);
          // Force a repaint of the control
          SendMessage(new HandleRef(this, Handle), EM_REQUESTRESIZE, 0, IntPtr.Zero);

          Refresh();
        }
      }
    }

    /// <summary>
    /// The URL marker is always removed in addition to any markers given.
    /// </summary>
    public static string RemoveMarkers(string text, params string[] markers)
    {
      text = text.Replace(_UrlMarker, "");
      foreach (var marker in markers)
        text = text.Replace(marker, "");

      return text;
    }

    /// <summary>
    /// Appends the given text as link.
    /// </summary>
    /// <param name="text">The text to append.</param>
    public void AppendTextAsLink(string text)
    {
      InternalAppendText(text, Color.Black, Font, _UrlMarker);
    }

    /// <summary>
    /// Inserts the specified text as link with given hyperlink at the end of this instance.
    /// </summary>
    /// <param name="text">The text to show in rich textbox.</param>
    /// <param name="hyperlink">The hyperlink to open on clicking the text.</param>
    public void InsertLink(string text, string hyperlink)
    {
      InsertLink(text, hyperlink, SelectionStart, 0);
    }

    /// <summary>
    /// Inserts the specified text as link with given hyperlink at the specified position.
    /// </summary>
    /// <param name="text">The text to show in rich textbox.</param>
    /// <param name="hyperlink">The hyperlink to open on clicking the text.</param>
    /// <param name="position">The position at which link is to be added in the text already present in textbox</param>
    /// <param name="replaceLength">The number of characters to replace in textbox text.</param>
    public void InsertLink(string text, string hyperlink, int position, int replaceLength = 0)
    {
      if (position < 0 || position > Text.Length) { throw new ArgumentOutOfRangeException("position"); }
      BeginUpdate();
      try
      {
        // The hidden part is the text plus "#" and the hyperlink, so the link span covers text,
        // "#" and hyperlink.
        var linkLen = text.Length + hyperlink.Length + 1;
        Select(position, replaceLength);
        SelectedRtf = @"{\rtf1\ansi " + text + @"\v #" + hyperlink + @"\v0}";
        Select(position, linkLen);

        SetSelectionLink();

        Select(position + linkLen, 0);

        // Markers go after the first character and after the link span, matching the layout
        // FindByMarker expects; the second position adds one for the first inserted marker.
        Select(position + 1, 0);
        SelectedText = _UrlMarker;
        Select(position + linkLen + 1, 0);
        SelectedText = _UrlMarker;
        SelectionLength = 0;
      }
      finally
      {
        EndUpdate();
      }
    }

    public void SetSelectionLink(bool link = true)
    {
      var cf = new CHARFORMAT2A
                 {
                     cbSize = Marshal.SizeOf(typeof (CHARFORMAT2A)),
                     dwMask = CF_LINK,
                     dwEffects = link ? CF_LINK : 0
                 };

      SendMessage(new HandleRef(this, Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cf);
    }

    public static string MarkAsUrl(string text)
    {
      if (string.IsNullOrEmpty(text)) return text;
      // Produces first character, marker, rest, marker; for "abc" that is "a", marker, "bc",
      // marker. A single character gives "a" plus two markers.
      return string.Format("{0}{1}{2}{1}", text[0], _UrlMarker, text.Length == 1 ? null : text.Substring(1));
    }

    /// <summary>
    /// Sets selection line spacing.
    /// </summary>
    public void SetSelectionLineSpacing(LineSpacing rule, int space = 1)
    {
      bool isReadOnly = ReadOnly;
      try
      {
        BeginUpdate();
        // ReadOnly is lifted temporarily and restored in finally, even if the message fails.
        ReadOnly = false;

        // Create and initialise a PARAFORMAT struct
        var format = new PARAFORMAT
                       {
                           cbSize = Marshal.SizeOf(typeof (PARAFORMAT)),
                           dwMask = PFM_LINESPACING,
                           dyLineSpacing = space,
                           bLineSpacingRule = (byte)rule
                       };

        // Send the EM_SETPARAFORMAT message to the control
        SendMessage(new HandleRef(this, Handle), EM_SETPARAFORMAT, SCF_SELECTION, ref format);
      }
      finally
      {
        ReadOnly = isReadOnly;
        EndUpdate();
      }
    }

    /// <summary>
    /// Replaces the A href tags with text
    /// </summary>
    public void ReplaceAHrefTags()
    {
      Match ms;
      // Text is searched again each pass because InsertLink changes it and shifts later indices.
      while ((ms = _TagRegex.Match(Text)) != null && ms.Success)
      {
        // extract the inner text between the tag
        var s = ms.Groups[1].Value;
        var text = _TextRegex.Replace(s, "");
        var hyperlink = String.Empty;

        var mlink = _LinkRegex.Match(s);
        if (mlink.Success)
          hyperlink = mlink.Groups[1].Value;

        InsertLink(text, hyperlink, ms.Index, ms.Length);
      }
    }
    #endregion

    #region Private members

    private void RemarkUrls()
    {
      if (!DetectUrls) return;

      RescanUrls();

      try
      {
        // _Remarking stops RescanUrls during the Select calls below, which can raise TextChanged
        // again.
        _Remarking = true;
        BeginUpdate();

        // set the style for each URL
        foreach (TextPosition position in _Links)
        {
          Select(position.StartIndex, position.Length);

          // Getting selected text is supposedly faster than actually getting
          // this value of the document itself since we have to transfer the
          // string from Windows to do a string comparison in .NET.
          if (!string.IsNullOrEmpty(SelectedText))
          {
            SetSelectionLink();
          }
        }
        // just for safety's sake get out now
        SelectionLength = 0;
      }
      finally
      {
        EndUpdate();
        _Remarking = false;
      }
    }

    private void RescanUrls()
    {
      if (_Remarking || !DetectUrls) return;

      _Links.Clear();
      foreach (var position in GetMarkedPositions(_UrlMarker))
        _Links.Add(position);
    }

    private bool FindByMarker(string marker, ref int startIndex, ref int length)
    {
      // Skips past the previous run so the next search starts after it.
      startIndex += length;

      startIndex = Text.IndexOf(marker, startIndex, StringComparison.Ordinal);
      if (startIndex >= 0)
      {
        var endIndex = Text.IndexOf(marker, startIndex + 1, StringComparison.Ordinal);
        // The marked text starts with the character before the marker
        startIndex--;
        if (endIndex >= 0)
        {
          length = endIndex - startIndex + 1;
          return true;
        }
      }

      return false;
    }

    private void InternalAppendText(string text, Color color, Font font, string marker = null)
    {
      if (string.IsNullOrEmpty(text)) return;

      try
      {
        BeginUpdate();

        var hasFormat = !string.IsNullOrEmpty(marker);
        var isUrl = hasFormat && _UrlMarker == marker;

        // A prior non-empty selection is remembered and restored afterwards unless a URL was
        // appended.
        int startIndex = -1;
        int length = SelectionLength;
        if (length > 0) startIndex = SelectionStart;
        var end = this.TextLength;

        // Move caret (i.e. Selection) to end of text
        Select(end, 0);

        if (color != Color.Empty) SelectionColor = color;
        if (font != null) SelectionFont = font;

        if (hasFormat)
        {
          if (isUrl)
            SetSelectionLink();

          // The marker is written as hidden text after the first character and at the end,
          // matching the layout FindByMarker reads back.
          SelectedRtf = string.Format(@"{{\rtf1\ansi {1}{{\v {0}}}{2}{{\v {0}}}}}", GetRtfString(marker), GetRtfString(text.Substring(0, 1)),
              GetRtfString(text.Substring(1)));
        }
        else
        {
          SelectedText = text;
        }

        // Reset selection
        if (isUrl || startIndex == -1)
        {
          // Caret to end of text
          Select(end + text.Length, 0);
          // Link formatting is turned off at the caret so later typing is not linked.
          if (isUrl) SetSelectionLink(false);
        }
        else Select(startIndex, length);
      }
      finally
      {
        EndUpdate();
      }
    }

    private static string GetRtfString(string value)
    {
      var sb = new StringBuilder(value.Length);

      foreach (var ch in value)
      {
        switch (ch)
        {
          case '\\':
          case '{':
          case '}':
            sb.Append(@"\" + ch);
            continue;
        }

        if (ch <= 127)
          sb.Append(ch);
        else
          sb.AppendFormat(@"\u{0:d}?", (int)ch);
      }

      return sb.ToString();
    }
    #endregion

    #region Control Events and Members

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      InternalHideCaret();
    }

    protected override void OnEnter(EventArgs e)
    {
      base.OnEnter(e);

      InternalHideCaret();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      InternalHideCaret();
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);

      InternalHideCaret();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      InternalHideCaret();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      InternalHideCaret();

      if (ContentAutoSize)
        SendMessage(new HandleRef(this, Handle), EM_REQUESTRESIZE, 0, IntPtr.Zero);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      // Enable support for justified text.
      SendMessage(new HandleRef(this, Handle), EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
    }

    protected override void OnSelectionChanged(EventArgs e)
    {
      base.OnSelectionChanged(e);

      if (!CanSelectText)
      {
        BeginUpdate();

        try
        {
          SelectionLength = 0;
          HideCaret(Handle);
        }
        finally
        {
          EndUpdate();
        }
      }
    }

    /// <summary>
    /// With ContentsResized being active, updates the size of the control to be in-line with
    /// either entered text or loaded text.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnContentsResized(ContentsResizedEventArgs e)
    {
      base.OnContentsResized(e);

      if (ContentAutoSize)
      {
        // Only acts when ContentAutoSize is on; the size comes from the content rectangle the
        // control reported.
        Size = e.NewRectangle.Size;
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      RemarkUrls();
    }

    protected override void OnLinkClicked(LinkClickedEventArgs e)
    {
      var link = e.LinkText;
      var args = new LinkClickedEventArgs(CleanupLink(ref link));
      base.OnLinkClicked(args);
    }

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);

      var text = Text;
      TextPosition textPosition;
      if (HitTest(PointToClient(MousePosition), text, out textPosition))
      {
        OnLinkClicked(new LinkClickedEventArgs(text.Substring(textPosition.StartIndex, textPosition.Length)));
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (!CanSelectText)
        SelectionLength = 0;

      if (LinkToolTipRequest != null)
      {
        var text = Text;
        TextPosition textPosition;
        if (HitTest(e.Location, text, out textPosition))
        {
          Cursor = Cursors.Hand;

          var toolTip = _ToolTip.GetToolTip(this);
          // The tool tip is only requested again when the hovered link changes, identified by its
          // start index kept in Tag.
          if (string.IsNullOrEmpty(toolTip) || !textPosition.StartIndex.Equals(_ToolTip.Tag))
          {
            _ToolTip.Tag = textPosition.StartIndex;
            _ToolTip.SetToolTip(this, OnLinkToolTipRequested(text.Substring(textPosition.StartIndex, textPosition.Length), toolTip));
          }

          return;
        }
      }

      Cursor = Cursors.Default;
      _ToolTip.RemoveAll();
    }

    private bool HitTest(Point location, string text, out TextPosition textPosition)
    {
      var index = GetCharIndexFromPosition(location);
      if (string.IsNullOrEmpty(text)) text = Text;
      if (index < text.Length)
      {
        foreach (var linkPosition in _Links)
        {
          // The end test uses <=, so the character just after a link also counts as a hit.
          if (linkPosition.StartIndex >= 0 && linkPosition.Length > 0
             && index >= linkPosition.StartIndex && index <= linkPosition.StartIndex + linkPosition.Length)
          {
            textPosition = linkPosition;
            return true;
          }
        }
      }

      textPosition = TextPosition.Empty;
      return false;
    }

    protected virtual string OnLinkToolTipRequested(string link, string toolTip)
    {
      if(LinkToolTipRequest != null)
      {
        var args = new ToolTipRequestEventArgs(CleanupLink(ref link), link, toolTip);
        LinkToolTipRequest(this, args);

        if (args.Handled)
          return args.ToolTip;
      }

      return null;
    }

    private void InternalHideCaret()
    {
      if (!AlwaysShowCaret && ReadOnly)
        HideCaret(Handle);
    }
    #endregion

    #region Bridge Functionality

    private static string CleanupLink(ref string link)
    {
      link = RemoveMarkers(link);

      // A link stored as text "#" hyperlink yields the part after "#"; with nothing after it, the
      // text part before "#" is returned.
      var endIndex = link.IndexOf('#');
      if (endIndex != -1)
      {
        var full = link;
        link = link.Substring(0, endIndex);
        endIndex++;
        if (endIndex < full.Length)
          return full.Substring(endIndex);
      }

      return link;
    }
    #endregion
  }

  /// <summary>
  /// Represents the start index and length of a character sequence inside a string.
  /// </summary>
  public struct TextPosition
  {
    public int StartIndex;
    public int Length;

    public static TextPosition Empty = new TextPosition();
  }

  public class ToolTipRequestEventArgs : EventArgs
  {
    private string _ToolTip;

    public ToolTipRequestEventArgs(string link, string linkText, string toolTip = null)
    {
      Link = link;
      LinkText = linkText;
      ToolTip = toolTip;
    }

    public bool Handled { get; set; }

    public string ToolTip
    {
      get
      {
        return _ToolTip;
      }
      set
      {
        if (_ToolTip != value)
        {
          Handled = true;
          _ToolTip = value;
        }
      }
    }

    public string Link { get; private set; }

    public string LinkText { get; private set; }
  }
}

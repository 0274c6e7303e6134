/*
 * Shows a rounded dropdown on a canvas. Collapsed, it is one 45-pixel row holding either the
 * selected item or placeholder text. Clicking the outline toggles _Expanded, and _UpdateUI then
 * grows the height to fit up to three and a half rows and flips the chevron. While expanded, up to
 * four item rows starting at m_offset are laid out under the header, the mouse wheel scrolls them,
 * and picking a row sets SelectedObject and collapses the list. SetObjects loads each item's
 * circular icon in the background into a per-instance provider keyed by the item id, and the row
 * elements read their icons from that provider.
 */
namespace LanbeRix.CustomControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Linq;
    using System.Windows.Forms;
    using PlayIt.Drawing.Icons;
    using PlayIt.Changeable;
    using PlayIt.Common;
    using PlayIt.Common.UI.Extensions;
    using PlayIt.Drawing;
    using PlayIt.Extensions;
    using PlayIt.Interfaces;
    using Properties;
    using ServiceStack;

    public class FancyDropdownModel<T> : CanvasControlModelBase
    {
        /// <summary>
        /// The id names each item's elements and icon key, the text labels its row, and the image
        /// URL is fetched in SetObjects.
        /// </summary>
        private readonly Func<T, string> m_idFunc;
        private readonly Func<T, string> m_textFunc;
        private readonly Func<T, string> m_imageUrlFunc;
        private readonly RoundedRectangleElement m_border;
        private readonly RoundedRectangleElement m_selectableBorder;
        private readonly ITaskRunner m_taskRunner;
        private List<T> m_objects = new List<T>();

        private readonly StaticIconProvider m_iconProvider = new StaticIconProvider();
        /// <summary>
        /// The row height also sets the corner radius and the collapsed height.
        /// </summary>
        private readonly int m_itemHeight;
        private readonly int m_maxItems = 4;
        private readonly RoundedRectangleElement m_backgroundBorder;
        private readonly ImageElement m_chevronImage;
        /// <summary>
        /// This is a static field of a generic class, so each closed type T gets its own provider
        /// holding the two chevron icons.
        /// </summary>
        private static readonly StaticIconProvider s_iconProvider;
        /// <summary>
        /// The index of the first item shown while expanded, kept in range by _FixOffset.
        /// </summary>
        private int m_offset;
        /// <summary>
        /// The cached clip shape for m_clipRect, rebuilt when the layout rect differs from that
        /// rect.
        /// </summary>
        private Region m_clipRegion;
        private RectangleF m_clipRect;

        static FancyDropdownModel()
        {
            s_iconProvider = new StaticIconProvider();
            s_iconProvider.SetImage("up", Resources.chevron_up_light.ToSvg());
            s_iconProvider.SetImage("down", Resources.chevron_down_light.ToSvg());
        }

        public FancyDropdownModel(
            Func<T, string> idFunc,
            Func<T, string> textFunc,
            Func<T, string> imageUrlFunc,
            ITaskRunner taskRunner)
        {
            m_idFunc = idFunc;
            m_textFunc = textFunc;
            m_imageUrlFunc = imageUrlFunc;
            m_taskRunner = taskRunner;
            m_itemHeight = 45;

            m_backgroundBorder = new RoundedRectangleElement("");
            // Half the row height, 22.5, gives the collapsed control fully round ends.
            m_backgroundBorder.Radius.Value = m_itemHeight/2f;
            m_border = new RoundedRectangleElement("");
            m_border.BorderColor.Value = Color.Silver;
            m_border.Radius.Value = m_itemHeight/2f;
            m_selectableBorder = new RoundedRectangleElement("");
            m_selectableBorder.Radius.Value = m_border.Radius.Value;
            m_chevronImage = new ImageElement("Chevron", s_iconProvider);
            m_chevronImage.PreferredColor.Value = Color.FromArgb(59, 59, 59);
            Height.Value = m_itemHeight;

            // Clicking the selectable outline toggles expansion, clamps the scroll offset for the
            // current list and redraws. Hovering over it shows a hand cursor.
            ClickAndHoverHelper.Create(m_selectableBorder, MouseButtons.Left)
                .AddClick(() =>
                {
                    _Expanded.Value = !_Expanded;
                    _FixOffset();
                    Redraw();
                })
                .AddHover(o => Cursor.Value = Cursors.Hand, o => Cursor.Value = Cursors.Default);

            // _UpdateUI runs on every change of expansion and once now, so the height and chevron
            // start in the collapsed state.
            _Expanded.Changed += (sender, args) => _UpdateUI();
            _UpdateUI();
        }

        private void _UpdateUI()
        {
            // With 10 items expanded, min(3.5, 10) = 3.5 gives 45 × 4.5 = 202.5, truncated to 202.
            // With 2 items the height is 45 × 3 = 135. With no items it stays at 45.
            Height.Value = (int)(_Expanded ? Math.Max(m_itemHeight, m_itemHeight*(1f + Math.Min(m_maxItems - 0.5f, _DropdownItems().Count()))) : m_itemHeight);

            m_chevronImage.SetImageKey(_Expanded ? "up" : "down");
        }

        public void Collapse()
        {
            // The Changed handler on _Expanded runs _UpdateUI, so the height and chevron follow.
            _Expanded.Value = false;
        }

        protected override IEnumerable<CanvasElement> _GetElements()
        {
            yield return m_backgroundBorder.SetRect(_Rect);

            float top = m_itemHeight;
            var itemHeight = m_itemHeight;
            // Clip to the rounded outline, so that square item backgrounds do not paint past the
            // round corners. The region is rebuilt only when the rect changes.
            if (m_clipRegion == null || m_clipRect != _Rect)
            {
                m_clipRegion?.Dispose();
                m_clipRect = _Rect;
                // The path is built one pixel short on the right and bottom, matching the drawn
                // outline.
                using (var path = PlayIt.Drawing.GraphicsExtensions.GetRoundedRectanglePath(_Rect.Left, _Rect.Top, _Rect.Width-1, _Rect.Height-1, m_border.Radius.Value))
                    m_clipRegion = new Region(path);
            }
            var clipRegion = m_clipRegion;
            // The header shows the selected item only while collapsed. It shows the placeholder
            // otherwise, which covers every expanded state and the case where nothing is selected.
            if (SelectedObject.Value != null && !_Expanded)
            {
                T item = SelectedObject;

                // The "_Selected" suffix gives the header its own element, separate from the same
                // item's list row. Hover highlighting is off because this branch only runs while
                // collapsed.
                yield return _Element("Item_" + m_idFunc(item) + "_Selected", () => _CreateItemElement(item))
                    .SetHoverable(_Expanded)
                    .SetClipRegion(clipRegion)
                    .SetRectEx(new RectangleF(0, 0, _Rect.Width, itemHeight));
            }
            else
            {   
                // The placeholder text is inset by 25 pixels on each side.
                yield return _Element("Item_Placeholder", () => new TextElement("Placeholder"))
                    .SetRenderMethod(TextElement.RenderMethod.Gdi)
                    .SetFontSize(12f)
                    .SetFontFamily(BrandFonts.BrownRegular)
                    .SetText(UnselectedText)
                    .SetClipRegion(clipRegion)
                    .SetRectEx(new RectangleF(25, 0, _Rect.Width - 50, itemHeight));
            }

            // Rows start below the header at y = 45, and at most four are produced from m_offset
            // on. While collapsed they are still produced but hidden.
            foreach (var item in _DropdownItems().Skip(m_offset).Take(m_maxItems))
            {
                ItemElement element = _Element("Item_" + m_idFunc(item), () => _CreateItemElement(item));
                
                element.Visible.Value = _Expanded;

                yield return element.SetClipRegion(clipRegion).SetRectEx(new RectangleF(0, top, _Rect.Width, itemHeight));
                top += itemHeight;
            }
            
            int count = m_objects.Count;
            if (count > m_maxItems)
            {
                // With 10 items, each offset step moves the thumb 45 × 3 / (10 − 4 + 2) = 16.875
                // pixels. At the largest offset, 7, the thumb runs from 163.125 to 180, so it
                // travels over three row heights below the header.
                float numPixelsPerItem = itemHeight*(m_maxItems - 1f)/(count - m_maxItems + 1 + 1);
                yield return _Element("ScrollIndicator", () => new RectangleElement("Scroll") { FillColor = { Value = Color.FromArgb(128, BrandColors.LightGrey) } })
                    .SetRect(new RectangleF(_Rect.Right - 10, itemHeight + numPixelsPerItem*m_offset, 10, numPixelsPerItem));
            }

            int chevronSize = 24;
            // A 24-pixel chevron sits 25 pixels from the right edge, centered in the first row at
            // y = 22.5 − 12 = 10.5.
            yield return m_chevronImage.SetRectEx(new RectangleF(_Rect.Width - chevronSize - 25, itemHeight/2f - chevronSize/2f, chevronSize, chevronSize));
            
            // The silver outline is produced after the rows. The selectable border uses
            // OriginalRect rather than _Rect, so the caller sets its clickable area.
            yield return m_border.SetRect(_Rect);
            yield return m_selectableBorder.SetRect(OriginalRect);
        }

        public override void MouseWheel(int nDelta, Point ptLocation)
        {   
            // Each wheel event moves one row, whatever the size of the delta, and a negative delta
            // moves further down the list.
            if (nDelta < 0)
                m_offset++;
            if (nDelta > 0)
                m_offset--;

            _FixOffset();
            Redraw();

            // A synthetic move at the pointer refreshes the hover state, because different rows
            // now sit under it.
            MouseMove(ptLocation, MouseButtons.None);
        }

        public ChangeableProperty<T> SelectedObject { get; } = new ChangeableProperty<T>();
        public ChangeableProperty<string> UnselectedText { get; } = new ChangeableProperty<string>();
        public ChangeableProperty<RectangleF> OriginalRect { get; } = new ChangeableProperty<RectangleF>();
        public ChangeableProperty<int> Height { get; } = new ChangeableProperty<int>();

        /// <summary>
        /// The list is kept by reference and the offset is not reset. Each item's icon load is
        /// started through the task runner.
        /// </summary>
        public void SetObjects(List<T> objects)
        {
            m_objects = objects;
            foreach (T item in objects)
            {
                var loadableImage = new LoadableObject<Image>(m_taskRunner);
                loadableImage.BeginLoad(progress =>
                {
                    try
                    {
                        // Any failure to fetch or decode the image falls back to the default
                        // station icon, so a completed load always yields an image.
                        return DrawingHelpers.CreateCircledImageFromBytes(m_imageUrlFunc(item).GetBytesFromUrl("*/*"));
                    }
                    catch (Exception)
                    {
                        return DrawingHelpers.CreateDefaultStationIcon();
                    }
                });
                loadableImage.OnLoaded += (sender, args) =>
                {
                    m_iconProvider.SetImage(m_idFunc(item), loadableImage.Object);
                    // Once the icon is stored under the item's id, every image element is
                    // invalidated so it picks up the new bitmap.
                    _GetElementsOfType<ImageElement>().ForEach(x => x.Invalidate());
                    Redraw();
                };
            }
            
            Redraw();
        }

        private IEnumerable<T> _DropdownItems()
        {   
            return m_objects;
        }

        private void _FixOffset()
        {
            // The upper bound is count − 4 + 1. For 10 items that is 7, which leaves rows 7–9
            // visible. Lists of three or fewer items give a negative bound, which the next check
            // raises to 0.
            if (m_offset > m_objects.Count - m_maxItems + 1)
            {
                m_offset = m_objects.Count - m_maxItems + 1;
            }
            if (m_offset < 0)
            {
                m_offset = 0;
            }
        }

        private ChangeableProperty<bool> _Expanded { get; } = new ChangeableProperty<bool>();

        private ItemElement _CreateItemElement(T item)
        {
            var itemElement = new ItemElement(item, m_idFunc, m_textFunc, m_iconProvider);
            itemElement.OnSelected += (sender, args) =>
            {
                // Clicks on rows do nothing while collapsed. Otherwise the clicked item becomes
                // SelectedObject and the list collapses.
                if (!_Expanded)
                    return;

                SelectedObject.Value = itemElement.Item;
                _Expanded.Value = false;
            };
            return itemElement;
        }

        /// <summary>
        /// A row made of a clipped background, a square icon and a label. Hovering recolors it only
        /// while it is hoverable.
        /// </summary>
        public class ItemElement : CanvasElement
        {
            private readonly Func<T, string> m_textFunc;
            private readonly TextElement m_textElement;
            private readonly ImageElement m_imageElement;
            private readonly RectangleElement m_backgroundElement;

            public T Item { get; }

            public ItemElement(
                T item,
                Func<T, string> idFunc,
                Func<T, string> textFunc, 
                StaticIconProvider iconProvider) : base("Item")
            {
                Item = item;
                m_textFunc = textFunc;
                m_textElement = new TextElement("Text").SetRenderMethod(TextElement.RenderMethod.Gdi).SetFontFamily(BrandFonts.BrownRegular).SetFontSize(12f);
                m_imageElement = new ImageElement("", iconProvider);
                m_imageElement.SetImageKey(idFunc(item));
                m_backgroundElement = new RectangleElement("");

                ClickAndHoverHelper.Create(this, MouseButtons.Left)
                    .AddHover(_ => _Hovering.Value = true, _ => _Hovering.Value = false)
                    .AddClick(() => OnSelected.Fire());

                // Both flags feed _UpdateHoverState, so the colors are recomputed whichever flag
                // changes.
                _Hovering.Changed += (sender, args) => _UpdateHoverState();
                _Hoverable.Changed += (sender, args) => _UpdateHoverState();
            }

            private ChangeableProperty<bool> _Hovering { get; } = new ChangeableProperty<bool>();
            private ChangeableProperty<bool> _Hoverable { get; } = new ChangeableProperty<bool>(true);

            protected override IEnumerable<CanvasElement> _GetSubElements()
            {
                yield return m_backgroundElement.SetClipRegion(ClipRegion).SetRect(_Rect);

                float fImageMargin = 25;

                // The icon is a square at 80% of the row height. For a 45-pixel row it is 36
                // pixels, placed at x = 25 and y = 4.5.
                float fImageWidth = _Rect.Height*0.8f;
                float fImageHeight = fImageWidth;
                float fImageLeft = fImageMargin;
                float fImageY = _Rect.Height/2f - fImageHeight/2;
                float fImageRight = fImageLeft + fImageWidth;
                var rectImage = new RectangleF(_Rect.X + fImageLeft, _Rect.Top + fImageY, fImageWidth, fImageHeight);
                yield return m_imageElement.SetClipRegion(ClipRegion).SetRectEx(rectImage);

                float fTextLeft = fImageRight + fImageMargin / 2;
                // The label starts at 25 + 36 + 12.5 = 73.5 and stops one icon width short of the
                // right edge. Its width is clamped at zero for narrow rows.
                float fTextRight = _Rect.Right - fImageWidth;
                var rectText = new RectangleF(_Rect.X + fTextLeft, _Rect.Top, Math.Max(0, fTextRight - fTextLeft), _Rect.Height);
                // The label is set again on every layout, so changes in the text function's result
                // appear on the next redraw.
                m_textElement.SetText(m_textFunc(Item));

                yield return m_textElement
                    .SetClipRegion(ClipRegion)
                    .SetRectEx(rectText);
            }

            public event EventHandler OnSelected;

            public ItemElement SetHoverable(bool hoverable)
            {
                _Hoverable.Value = hoverable;
                return this;
            }

            private void _UpdateHoverState()
            {
                // The row is highlighted only when both hovered and hoverable. Otherwise it falls
                // back to a white background with dark text.
                if (_Hovering && _Hoverable)
                {
                    m_backgroundElement.FillColor.Value = BrandColors.TorveVanRed;
                    m_textElement.ForeColor.Value = Color.White;
                }
                else
                {
                    m_backgroundElement.FillColor.Value = Color.White;
                    m_textElement.ForeColor.Value = BrandColors.VeryDarkGrey;
                }

                Redraw();
            }
        }


    }
}

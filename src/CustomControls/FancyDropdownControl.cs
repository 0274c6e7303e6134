/*
 * Collapses a dropdown when the user presses a mouse button or turns the wheel outside it, or
 * presses Escape, by watching window messages before they are dispatched. The base filter runs
 * first and its result is returned unchanged, so this code only reacts and never alters whether a
 * message is consumed. SetModel must run before such messages arrive, because the filter acts on
 * the stored model.
 */
using System.Windows.Forms;
using PlayIt.Changeable;
using PlayIt.Common.UI;
using PlayIt.Drawing;
using PlayIt.Drawing.Svg;
using PlayIt.Extensions;
using PlayIt.Interfaces;
using PlayIt.Styling;

namespace LanbeRix.CustomControls
{
    public class FancyDropdownControl<T> : CanvasControl, IModelledControl<FancyDropdownModel<T>>, IMessageFilter
    {
        private FancyDropdownModel<T> m_model;

        public bool PreFilterMessage(ref Message m)
        {
            var result = base.PreFilterMessage(ref m);

            switch (m.Msg)
            {
                case (int)Msgs.WM_MOUSEWHEEL:
                case (int)Msgs.WM_NCLBUTTONDOWN:
                case (int)Msgs.WM_NCLBUTTONDBLCLK:
                case (int)Msgs.WM_NCRBUTTONDOWN:
                case (int)Msgs.WM_NCRBUTTONDBLCLK:
                case (int)Msgs.WM_LBUTTONDOWN:
                case (int)Msgs.WM_LBUTTONDBLCLK:
                case (int)Msgs.WM_RBUTTONDOWN:
                case (int)Msgs.WM_RBUTTONDBLCLK:
                case (int)Msgs.WM_MBUTTONDOWN:
                case (int)Msgs.WM_MBUTTONDBLCLK:
                    // Only presses addressed to this control's own window keep it open; presses in
                    // other windows' non-client areas, such as title bars, also collapse it.
                    if (m.HWnd != Handle)
                    {
                        m_model.Collapse();
                    }
                    break;
                case (int)Msgs.WM_KEYDOWN:
                case (int)Msgs.WM_SYSKEYDOWN:
                    // For key-down messages WParam carries the virtual-key code, which converts
                    // directly to Keys.
                    var vkey = (Keys) m.WParam.ToInt32();
                    if (vkey.Matches(Keys.Escape))
                    {
                        m_model.Collapse();
                    }
                    break;
            }

            return result;
        }

        public void SetModel(FancyDropdownModel<T> model)
        {
            base.SetModel(model);
            m_model = model;
        }
    }
}

/*
 * Wraps the buffer's token marker bracket search behind a null check on the control. The fuzzy
 * form tries the given offset and then the next one, so a bracket matches whether the offset is
 * before it or on it.
 */
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.Controls.Controls {
    public abstract class MyTextUtilities {
        public static void FindMatchingBracket(SynEdControl control, int nLine, int nLineOffset, bool bCancelIfTooSlow, out int nBracketOffset, out int nBracketLength) {
            if (control == null)
                throw new System.ArgumentNullException("control");
            control.Buffer.TokenMarker.FindMatchingBracket(control, nLine, nLineOffset, bCancelIfTooSlow, out nBracketOffset, out nBracketLength);
        }

        public static void FindMatchingBracketFuzzy(SynEdControl control, int nLine, int nOffset, bool bCancelIfTooSlow, out int nBracketOffset, out int nBracketLength) {
            if (control == null)
                throw new System.ArgumentNullException("control");
            // Start both at -1 so that "not found" is reported when neither lookup runs, for
            // example a negative offset on an empty line.
            nBracketOffset = -1;
            nBracketLength = -1;
            if (nOffset >= 0)
                FindMatchingBracket(control, nLine, nOffset, bCancelIfTooSlow, out nBracketOffset, out nBracketLength);
            // The second try runs only when the first found nothing and offset+1 is still inside
            // the line; an offset of -1 therefore tests only offset 0.
            if (nBracketOffset < 0 && nOffset + 1 < control.Buffer.GetLineLength(nLine))
                FindMatchingBracket(control, nLine, nOffset + 1, bCancelIfTooSlow, out nBracketOffset, out nBracketLength);
        }
    }
}

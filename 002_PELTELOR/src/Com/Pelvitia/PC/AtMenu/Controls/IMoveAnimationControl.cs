using System.Drawing;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// 移動アニメーションを描画するコントロール。
    /// </summary>
    public interface IMoveAnimationControl
    {
        /// <summary>
        /// アニメーション状態 0-1：範囲外ではアニメーションはしない
        /// </summary>
        double AnimationPosition { get; set; }

        /// <summary>
        /// 移動時アニメーション時の画像。
        /// </summary>
        Bitmap MoveAnimationImage { get; set; }
    }
}

using System;

namespace BelraRio.Controls
{
    /// <summary>
    /// 声音
    /// </summary>
    public enum Sounds
    {
        /// <summary>
        /// Zero means no sound is played.
        /// </summary>
        None = 0,
        //爆炸
        Explode = 1,
        //吸入
        Suction = 2,
        //锤击
        Hammer = 3,
        //打字
        Type = 4,
        //点击
        Click = 5,
        //电压
        Voltage = 6,
        //风铃
        Chimes = 7,
        //风
        Wind = 8,
        //鼓声
        Drumroll = 9,
        //掌声
        Applause = 10,
        //激光
        Laser = 11,
        //咻……
        Whoosh = 12,
        //箭
        Arrow = 13,
        //POS
        POS = 14,
        //推动
        Push = 15,
        //微风
        Breeze = 16,
        //硬币
        Coin = 17,
        //炸弹
        Bomb = 18,
        //照相机
        Camera = 19
    }
}

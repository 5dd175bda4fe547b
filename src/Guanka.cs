using System.Collections.Generic;

namespace ZalroViaGameData
{
    //关卡表的一行，按关卡排列
    public class Guanka
    {
        public int length;          //赛道段数
        public int Level;           //关卡
        public int paiming;         //目标排名
        public int kongfan;         //目标空翻次数
        public int zhuangji;        //目标撞击次数
        public List<int> daojuZu;   //道具组
        public List<int> levels;    //对手车辆等级
        public List<int> quanzhong; //道具组权重
    }
}

namespace ZalroViaGameData
{
    //车辆表的一行，按等级排列
    public class ZiXingCheRe
    {
        public int Level;                   //等级
        public string Res;                  //图片
        public string modelRes;             //模型
        public float Speed;                 //速度
        public float RoTatespeed;           //空翻速度
        public float height;                //跳跃高度
        public float JiaSutimer;            //加速时间
        public float JianSutimer;           //减速时间
        public float jiasushuxing;          //速度属性
        public string Name;                 //名字
        public float caokongshuxing;        //操控属性
        public float ZuanshiJiangli;        //解锁奖励钻石
        public int kongfanjilv;             //空翻几率
        public float miaohuoquJinbi;        //每秒获得金币
        public float jinbishoujia;          //金币售价
        public float zuanshishoujia;        //钻石售价
        public float huishoujiage;          //回收价格
        public float dengjiguankajiangli;   //关卡奖励
        public float richangrenwujiangli;   //日常任务奖励
    }
}

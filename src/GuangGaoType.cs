//激励视频的奖励类型
public enum GuangGaoType
{
    FuHuo,              //复活
    ShuangBeiShouyi,    //双倍收益
    ShuangbeiZhuanshi,  //双倍钻石
    WuBeiJiangli,       //五倍奖励
    GouMaiZiXingche,    //商店看视频得车
}

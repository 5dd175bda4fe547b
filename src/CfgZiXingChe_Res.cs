using System.Collections.Generic;

namespace ZalroViaGameData
{
    //车辆表 TableJson/ZiXingChe_Res
    public class CfgZiXingChe_Res
    {
        public List<ZiXingCheRe> ZiXingChe_Res;
    }
}

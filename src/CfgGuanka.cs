using System.Collections.Generic;

namespace ZalroViaGameData
{
    //关卡表 TableJson/Guanka
    public class CfgGuanka
    {
        public List<Guanka> Guanka;
    }
}

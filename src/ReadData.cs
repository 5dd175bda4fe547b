using System.Collections.Generic;
using ZalroViaGameData;
using UnityEngine;
using LitJson;
public class ReadData : MonoBehaviour{
        public CfgZiXingChe_Res zixingche_Res;
        public CfgGuanka guanka_peizhi;

        public static ReadData instance;
        /// <summary>
        /// instance is set before the tables load; readers of instance in another Awake may see it
        /// with no rows yet.
        /// </summary>
        private void Awake()
        {
            zixingche_Res = new CfgZiXingChe_Res();
            guanka_peizhi = new CfgGuanka();
            instance = this;
            ReadJson();

        }
        private void ReadJson()
        {
            // Tables load from Resources/TableJson. A missing asset or key throws, and the casts
            // throw if a JSON value has a different number type than the one asked for.
            JsonData jsonData = JsonMapper.ToObject(Resources.Load<TextAsset>("TableJson/ZiXingChe_Res").text);
            zixingche_Res.ZiXingChe_Res = new List<ZiXingCheRe>();
            // Rows are stored in file order; PlayerBase indexes them by level - 1, so the file
            // must list levels 1, 2, 3 in order with no gaps.
            for (int i = 0; i < jsonData["ZiXingChe_Res"].Count; i++)
            {
                ZiXingCheRe eme = new ZiXingCheRe();
                eme.Level = (int)jsonData["ZiXingChe_Res"][i]["Level"];
                eme.Res = jsonData["ZiXingChe_Res"][i]["Res"].ToString();
                eme.modelRes = jsonData["ZiXingChe_Res"][i]["modelRes"].ToString();
                eme.Speed = (float)jsonData["ZiXingChe_Res"][i]["Speed"];
                eme.RoTatespeed = (float)jsonData["ZiXingChe_Res"][i]["RoTatespeed"];
                eme.height = (float)jsonData["ZiXingChe_Res"][i]["height"];
                eme.JiaSutimer = (float)jsonData["ZiXingChe_Res"][i]["JiaSutimer"];
                eme.JianSutimer = (float)jsonData["ZiXingChe_Res"][i]["JianSutimer"];
                eme.jiasushuxing = (float)jsonData["ZiXingChe_Res"][i]["jiasushuxing"];
                eme.Name = jsonData["ZiXingChe_Res"][i]["Name"].ToString();
                eme.caokongshuxing = (float)jsonData["ZiXingChe_Res"][i]["caokongshuxing"];
                eme.ZuanshiJiangli = (float)jsonData["ZiXingChe_Res"][i]["ZuanshiJiangli"];
                eme.kongfanjilv = (int)jsonData["ZiXingChe_Res"][i]["kongfanjilv"];
                eme.miaohuoquJinbi = (float)jsonData["ZiXingChe_Res"][i]["miaohuoquJinbi"];
                eme.jinbishoujia = (float)jsonData["ZiXingChe_Res"][i]["jinbishoujia"];
                eme.zuanshishoujia = (float)jsonData["ZiXingChe_Res"][i]["zuanshishoujia"];
                eme.huishoujiage = (float)jsonData["ZiXingChe_Res"][i]["huishoujiage"];
                eme.dengjiguankajiangli = (float)jsonData["ZiXingChe_Res"][i]["dengjiguankajiangli"];
                eme.richangrenwujiangli = (float)jsonData["ZiXingChe_Res"][i]["richangrenwujiangli"];
                zixingche_Res.ZiXingChe_Res.Add(eme);
            }
            jsonData = JsonMapper.ToObject(Resources.Load<TextAsset>("TableJson/Guanka").text);
            guanka_peizhi.Guanka = new List<Guanka>();
            // Level rows are indexed by GuankaLevel - 1, so file order must match level numbering.
            // The daojuZu, levels and quanzhong arrays are copied as is and may be empty.
            for (int i = 0; i < jsonData["Guanka"].Count; i++)
            {
                Guanka eme = new Guanka();
                eme.length = (int)jsonData["Guanka"][i]["length"];
                eme.Level = (int)jsonData["Guanka"][i]["Level"];
                eme.paiming = (int)jsonData["Guanka"][i]["paiming"];
                eme.kongfan = (int)jsonData["Guanka"][i]["kongfan"];
                eme.zhuangji = (int)jsonData["Guanka"][i]["zhuangji"];
                eme.daojuZu = new List<int>();
                for (int j = 0; j < jsonData["Guanka"][i]["daojuZu"].Count; j++)
                {
                    eme.daojuZu.Add((int)jsonData["Guanka"][i]["daojuZu"][j]);
                }
                eme.levels = new List<int>();
                for (int j = 0; j < jsonData["Guanka"][i]["levels"].Count; j++)
                {
                    eme.levels.Add((int)jsonData["Guanka"][i]["levels"][j]);
                }
                eme.quanzhong = new List<int>();
                for (int j = 0; j < jsonData["Guanka"][i]["quanzhong"].Count; j++)
                {
                    eme.quanzhong.Add((int)jsonData["Guanka"][i]["quanzhong"][j]);
                }
                guanka_peizhi.Guanka.Add(eme);
            }

        }
}

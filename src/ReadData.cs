/*
 * Loads the rider table and the level table from JSON text assets under Resources/TableJson with
 * LitJson and exposes them through the static instance. Awake builds both containers, publishes
 * the instance and parses, so components such as PlayerBase can read the tables in their Start.
 * Rows are kept in file order, and callers index them by position rather than by their Level
 * field.
 */
using System.Collections.Generic;
using ZalroViaGameData;
using UnityEngine;
using LitJson;
public class ReadData : MonoBehaviour{
        public CfgZiXingChe_Res zixingche_Res;
        public CfgGuanka guanka_peizhi;

        /// <summary>
        /// Singleton set in Awake; each ReadData that wakes overwrites it, so the last one wins.
        /// </summary>
        public static ReadData instance;
        private void Awake()
        {
            // Both containers are created before the instance is published, so readers never see
            // them null once ReadJson returns.
            zixingche_Res = new CfgZiXingChe_Res();
            guanka_peizhi = new CfgGuanka();
            instance = this;
            ReadJson();

        }
        private void ReadJson()
        {
            // Each row is copied field by field into a new ZiXingCheRe and appended in file order,
            // so row i serves riders of level i + 1 in PlayerBase.
            JsonData jsonData = JsonMapper.ToObject(Resources.Load<TextAsset>("TableJson/ZiXingChe_Res").text);
            zixingche_Res.ZiXingChe_Res = new List<ZiXingCheRe>();
            for (int i = 0; i < jsonData["ZiXingChe_Res"].Count; i++)
            {
                ZiXingCheRe che = new ZiXingCheRe();
                che.Level = (int)jsonData["ZiXingChe_Res"][i]["Level"];
                che.Res = jsonData["ZiXingChe_Res"][i]["Res"].ToString();
                che.modelRes = jsonData["ZiXingChe_Res"][i]["modelRes"].ToString();
                che.Speed = (float)jsonData["ZiXingChe_Res"][i]["Speed"];
                che.RoTatespeed = (float)jsonData["ZiXingChe_Res"][i]["RoTatespeed"];
                che.height = (float)jsonData["ZiXingChe_Res"][i]["height"];
                che.JiaSutimer = (float)jsonData["ZiXingChe_Res"][i]["JiaSutimer"];
                che.JianSutimer = (float)jsonData["ZiXingChe_Res"][i]["JianSutimer"];
                che.jiasushuxing = (float)jsonData["ZiXingChe_Res"][i]["jiasushuxing"];
                che.Name = jsonData["ZiXingChe_Res"][i]["Name"].ToString();
                che.caokongshuxing = (float)jsonData["ZiXingChe_Res"][i]["caokongshuxing"];
                che.ZuanshiJiangli = (float)jsonData["ZiXingChe_Res"][i]["ZuanshiJiangli"];
                // kongfanjilv is kept as an int because PlayerBase passes it to
                // RandomManager.GetBaiFenbiRandom as the AI flip chance.
                che.kongfanjilv = (int)jsonData["ZiXingChe_Res"][i]["kongfanjilv"];
                che.miaohuoquJinbi = (float)jsonData["ZiXingChe_Res"][i]["miaohuoquJinbi"];
                che.jinbishoujia = (float)jsonData["ZiXingChe_Res"][i]["jinbishoujia"];
                che.zuanshishoujia = (float)jsonData["ZiXingChe_Res"][i]["zuanshishoujia"];
                che.huishoujiage = (float)jsonData["ZiXingChe_Res"][i]["huishoujiage"];
                che.dengjiguankajiangli = (float)jsonData["ZiXingChe_Res"][i]["dengjiguankajiangli"];
                che.richangrenwujiangli = (float)jsonData["ZiXingChe_Res"][i]["richangrenwujiangli"];
                zixingche_Res.ZiXingChe_Res.Add(che);
            }
            // The level table is parsed the same way; GameData.GuankaIndex picks a row by its
            // position in this list.
            jsonData = JsonMapper.ToObject(Resources.Load<TextAsset>("TableJson/Guanka").text);
            guanka_peizhi.Guanka = new List<Guanka>();
            for (int i = 0; i < jsonData["Guanka"].Count; i++)
            {
                Guanka guanka = new Guanka();
                guanka.length = (int)jsonData["Guanka"][i]["length"];
                guanka.Level = (int)jsonData["Guanka"][i]["Level"];
                guanka.paiming = (int)jsonData["Guanka"][i]["paiming"];
                guanka.kongfan = (int)jsonData["Guanka"][i]["kongfan"];
                guanka.zhuangji = (int)jsonData["Guanka"][i]["zhuangji"];
                // daojuZu, levels and quanzhong are copied element by element into new lists, so
                // an empty JSON array gives an empty list.
                guanka.daojuZu = new List<int>();
                for (int j = 0; j < jsonData["Guanka"][i]["daojuZu"].Count; j++)
                {
                    guanka.daojuZu.Add((int)jsonData["Guanka"][i]["daojuZu"][j]);
                }
                guanka.levels = new List<int>();
                for (int j = 0; j < jsonData["Guanka"][i]["levels"].Count; j++)
                {
                    guanka.levels.Add((int)jsonData["Guanka"][i]["levels"][j]);
                }
                guanka.quanzhong = new List<int>();
                for (int j = 0; j < jsonData["Guanka"][i]["quanzhong"].Count; j++)
                {
                    guanka.quanzhong.Add((int)jsonData["Guanka"][i]["quanzhong"][j]);
                }
                guanka_peizhi.Guanka.Add(guanka);
            }

        }
}

/*
 * Holds prefabs as static GameObject fields, grouped by kind in nested classes, and PrefabKey
 * gives each prefab name an int value. Nothing here assigns the fields, so each one stays null
 * until other code sets it. Each PrefabKey enum starts its own band: enemies at 1, bosses at 100,
 * heroes at 200, shells at 300, skills at 400, UI at 500, other objects at 600 and effects at 700,
 * so the bands don't overlap. The members of a nested class and of its matching enum share names.
 */
using UnityEngine;

public class PrefabList
{
    /// <summary>
    /// A field with the 2 suffix is a prefab of its own, apart from its base name: JuMo and JuMo2
    /// are two fields, and each needs its own assignment.
    /// </summary>
    public class Enemy
    {
        public static GameObject ChongNan;
        public static GameObject DiXiaCiKe;
        public static GameObject DiXiaShouWei;
        public static GameObject DuoLuoZhe;
        public static GameObject ErMoErChao;
        public static GameObject ErMoJiShi;
        public static GameObject ErMoNuLi;
        public static GameObject Goblin;
        public static GameObject GuangYaoCao;
        public static GameObject HeiAnShaMan;
        public static GameObject HeiAnYeShou;
        public static GameObject HuiJing;
        public static GameObject JiangShiXiong;
        public static GameObject JueMuZhe;
        public static GameObject JuMo;
        public static GameObject KuangReErMo;
        public static GameObject KuLouGongJianShou;
        public static GameObject KuLouShiBing;
        public static GameObject LianDaoMo;
        public static GameObject MoEr;
        public static GameObject NaiNiu;
        public static GameObject NvJiangShi;
        public static GameObject SheGuai;
        public static GameObject ShuJing;
        public static GameObject WenYiGuai;
        public static GameObject WuYaKongZhiZhe;
        public static GameObject XieErJiaoTu;
        public static GameObject YouMing;
        public static GameObject ZaDanMo;
        public static GameObject ZhaoHuanJiaoTu;
        public static GameObject ZhuanDiMo;
        public static GameObject DiXiaShouWei2;
        public static GameObject ErMoErChao2;
        public static GameObject ErMoJiShi2;
        public static GameObject ErMoNuLi2;
        public static GameObject GuangYaoCao2;
        public static GameObject HeiAnShaMan2;
        public static GameObject HeiAnYeShou2;
        public static GameObject HuiJing2;
        public static GameObject JiangShiXiong2;
        public static GameObject JuMo2;
        public static GameObject KuangReErMo2;
        public static GameObject KuLouGongJianShou2;
        public static GameObject MoEr2;
        public static GameObject NaiNiu2;
        public static GameObject SheGuai2;
        public static GameObject ShuJing2;
        public static GameObject WenYiGuai2;
        public static GameObject WuYaKongZhiZhe2;
        public static GameObject XieErJiaoTu2;
        public static GameObject ZhaoHuanJiaoTu2;
    }
    /// <summary>
    /// Eleven boss prefabs, matching the eleven members of PrefabKey.Boss.
    /// </summary>
    public class Boss
    {
        public static GameObject BoLo;
        public static GameObject ErMoCuShi;
        public static GameObject FengKuangMoWan;
        public static GameObject FengNuMoWan;
        public static GameObject GangMu;
        public static GameObject HuiZhang;
        public static GameObject KuLouWan;
        public static GameObject MeiHuoMoWan;
        public static GameObject ShiMo;
        public static GameObject YuYanMoWan;
        public static GameObject ZenHenMoWan;
    }
    /// <summary>
    /// Twenty hero prefabs, in the same order as PrefabKey.Hero and as the Hit_ effect fields in
    /// FX.
    /// </summary>
    public class Hero
    {
        public static GameObject YeManRen;
        public static GameObject LieMoRen;
        public static GameObject XiaoShanRen;
        public static GameObject FaShi;
        public static GameObject TaiRuiEr;
        public static GameObject WuSeng;
        public static GameObject WuYi;
        public static GameObject KaiEn;
        public static GameObject ZhenZhang;
        public static GameObject YaMaXun;
        public static GameObject ShengJiaoJun;
        public static GameObject YaoJiShi;
        public static GameObject YinYuFaShi;
        public static GameObject HuWeiDuiZhang;
        public static GameObject DeLuYi;
        public static GameObject ZhuBaoShanRen;
        public static GameObject MoNv;
        public static GameObject SiLinFaShi;
        public static GameObject AiDe;
        public static GameObject TianShi;
    }
    /// <summary>
    /// Ten shell prefabs, each named by Shell_ plus a hero name; a hero not named here has no shell
    /// field.
    /// </summary>
    public class Shell
    {
        public static GameObject Shell_AiDe;
        public static GameObject Shell_FaShi;
        public static GameObject Shell_KaiEn;
        public static GameObject Shell_LieMoRen;
        public static GameObject Shell_MoNv;
        public static GameObject Shell_WuYi;
        public static GameObject Shell_XiaoShanRen;
        public static GameObject Shell_YaoJiShi;
        public static GameObject Shell_YinYuFaShi;
        public static GameObject Shell_ZhuBaoShanRen;
    }
    /// <summary>
    /// Chest and Fairy match PrefabKey.Other values 600 and 601.
    /// </summary>
    public class Other
    {
        public static GameObject Chest;
        public static GameObject Fairy;
    }
    /// <summary>
    /// Inside PrefabList the plain name Skill binds to this nested class, not to the top-level
    /// abstract Skill type; from outside it has to be written as PrefabList.Skill.
    /// </summary>
    public class Skill
    {
        public static GameObject PowerUp;
        public static GameObject Avatar;
        public static GameObject CritUp;
        public static GameObject SpeedUp;
        public static GameObject CritPowerUp;
        public static GameObject OneKill;
        public static GameObject Slash;
        public static GameObject SuperAttack;
    }
    public class FX
    {
        public static GameObject Touch;
        public static GameObject Death;
        public static GameObject Slash;
        // 精灵死亡
        public static GameObject DeathFairy;
        // 命中
        public static GameObject Hit;
        // 命中颜色
        public static GameObject Hit_YeManRen;
        /// <summary>
        /// The Hit_ fields follow the hero order of the Hero class, so the nth Hit_ field goes with
        /// the nth hero.
        /// </summary>
        public static GameObject Hit_LieMoRen;
        public static GameObject Hit_XiaoShanRen;
        public static GameObject Hit_FaShi;
        public static GameObject Hit_TaiRuiEr;
        public static GameObject Hit_WuSeng;
        public static GameObject Hit_WuYi;
        public static GameObject Hit_KaiEn;
        public static GameObject Hit_ZhenZhang;
        public static GameObject Hit_YaMaXun;
        public static GameObject Hit_ShengJiaoJun;
        public static GameObject Hit_YaoJiShi;
        public static GameObject Hit_YinYuFaShi;
        public static GameObject Hit_HuWeiDuiZhang;
        public static GameObject Hit_DeLuYi;
        public static GameObject Hit_ZhuBaoShanRen;
        public static GameObject Hit_MoNv;
        public static GameObject Hit_SiLinFaShi;
        public static GameObject Hit_AiDe;
        public static GameObject Hit_TianShi;
    }

    /// <summary>
    /// Twelve of these nineteen fields have a PrefabKey.UI member of the same name.
    /// </summary>
    public class UI
        {
            public static GameObject Gold;
            public static GameObject IconGold;
            public static GameObject IconChip;
            public static GameObject IconDiamond;
            public static GameObject LevelItem;
            public static GameObject LevelItemCenter;
            public static GameObject SkillItem;
            public static GameObject HeroItem;
            public static GameObject HeroSkillItem;
            public static GameObject TeamHero;
            public static GameObject TeamItem;
            public static GameObject TaskItem;
            public static GameObject EquipItem;
            public static GameObject ParamItem;
            public static GameObject ParamItemLvUp;
            public static GameObject DataText;
            public static GameObject RankItem;
            public static GameObject ArtifactItem;
            // 神器，灵魂工具
            public static GameObject Soul;
    }
}

public class PrefabKey
{
    /// <summary>
    /// ChongNan starts at 1, so 0 names no enemy. Implicit increments give DiXiaCiKe 2, and so on
    /// up to Goblin 51. The order differs from the PrefabList.Enemy fields, with ZhuanDiMo at 8
    /// here, so inserting a member in the middle shifts every later value.
    /// </summary>
    public enum Enemy
    {
        ChongNan = 1,
        DiXiaCiKe,
        DiXiaShouWei,
        DuoLuoZhe,
        ErMoErChao,
        ErMoJiShi,
        ErMoNuLi,
        ZhuanDiMo,
        GuangYaoCao,
        HeiAnShaMan,
        HeiAnYeShou,
        HuiJing,
        JiangShiXiong,
        JueMuZhe,
        JuMo,
        KuangReErMo,
        KuLouGongJianShou,
        KuLouShiBing,
        LianDaoMo,
        MoEr,
        NaiNiu,
        NvJiangShi,
        SheGuai,
        ShuJing,
        WenYiGuai,
        WuYaKongZhiZhe,
        XieErJiaoTu,
        YouMing,
        ZaDanMo,
        ZhaoHuanJiaoTu,
        DiXiaShouWei2,
        ErMoErChao2,
        ErMoJiShi2,
        ErMoNuLi2,
        GuangYaoCao2,
        HeiAnShaMan2,
        HeiAnYeShou2,
        HuiJing2,
        JiangShiXiong2,
        JuMo2,
        KuangReErMo2,
        KuLouGongJianShou2,
        MoEr2,
        NaiNiu2,
        SheGuai2,
        ShuJing2,
        WenYiGuai2,
        WuYaKongZhiZhe2,
        XieErJiaoTu2,
        ZhaoHuanJiaoTu2,
        /// <summary>
        /// Goblin is last at 51; adding members after it keeps every existing value.
        /// </summary>
        Goblin,
    }
    public enum Boss
    {
        /// <summary>
        /// These members count up from 100 on one line: ErMoCuShi is 101 and ZenHenMoWan is 110.
        /// </summary>
        BoLo = 100,ErMoCuShi,FengKuangMoWan,FengNuMoWan,GangMu,HuiZhang,KuLouWan,MeiHuoMoWan,ShiMo,YuYanMoWan,ZenHenMoWan
    }

    public enum Hero
    {
        /// <summary>
        /// The values run from YeManRen 200 to TianShi 219. Each Hit_ member in FX equals its
        /// hero's value plus 510, so KaiEn 207 goes with Hit_KaiEn 717.
        /// </summary>
        YeManRen = 200, LieMoRen, XiaoShanRen, FaShi, TaiRuiEr,
        WuSeng, WuYi, KaiEn, ZhenZhang, YaMaXun,
        ShengJiaoJun, YaoJiShi, YinYuFaShi, HuWeiDuiZhang, DeLuYi,
        ZhuBaoShanRen, MoNv, SiLinFaShi, AiDe, TianShi,
    }

    public enum Shell
    {
        /// <summary>
        /// Null is 0, the default of an unset Shell value; real shells run from 300 to 309.
        /// </summary>
        Null = 0,
        Shell_AiDe = 300,
        Shell_FaShi,
        Shell_KaiEn,
        Shell_LieMoRen,
        Shell_MoNv,
        Shell_WuYi,
        Shell_XiaoShanRen,
        Shell_YaoJiShi,
        Shell_YinYuFaShi,
        Shell_ZhuBaoShanRen
    }




    public enum Other
    {
        Chest = 600,
        Fairy,
    }

    public enum Skill
    {
        /// <summary>
        /// Null is 0 and marks no skill. PowerUp 400 through SuperAttack 407 follow in the same
        /// order as the PrefabList.Skill fields.
        /// </summary>
        Null = 0,
        PowerUp = 400,
        Avatar,
        CritUp,
        SpeedUp,
        CritPowerUp,
        OneKill,
        Slash,
        SuperAttack
    }


    public enum FX
    {
        Touch = 700,
        Death,
        /// <summary>
        /// Touch is 700, Death 701 and Slash 702. The next two members set their values explicitly,
        /// so DeathFairy is 704 and Hit is 703 whatever their order.
        /// </summary>
        Slash,
        // 精灵死亡
        DeathFairy = 704,
        // 命中
        Hit = 703,
        // 命中颜色
        Hit_YeManRen = 710,
        /// <summary>
        /// Hit_LieMoRen is 711, one after Hit_YeManRen at 710, and the run ends at Hit_TianShi 729;
        /// no member takes 705 to 709.
        /// </summary>
        Hit_LieMoRen,
        Hit_XiaoShanRen,
        Hit_FaShi,
        Hit_TaiRuiEr,
        Hit_WuSeng,
        Hit_WuYi,
        Hit_KaiEn,
        Hit_ZhenZhang,
        Hit_YaMaXun,
        Hit_ShengJiaoJun,
        Hit_YaoJiShi,
        Hit_YinYuFaShi,
        Hit_HuWeiDuiZhang,
        Hit_DeLuYi,
        Hit_ZhuBaoShanRen,
        Hit_MoNv,
        Hit_SiLinFaShi,
        Hit_AiDe,
        Hit_TianShi,
    }
    
    public enum UI
    {
        /// <summary>
        /// The values follow this listing, from Gold 500 and HeroSkillItem 501 to ArtifactItem 511,
        /// not the field order of PrefabList.UI.
        /// </summary>
        Gold = 500, HeroSkillItem, TeamItem, IconGold, EquipItem, ParamItem, ParamItemLvUp, DataText, IconChip, IconDiamond, Soul, ArtifactItem
    }
}

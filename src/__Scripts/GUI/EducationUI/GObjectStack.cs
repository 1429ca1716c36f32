/*
 * Maps integer ids for kinds of battle node to package URLs. The ids run from 0 to 11 without
 * gaps, and Max, 12, is one past the last id. Several URLs equal the URL constants of the node
 * classes here, such as EnemyNode, BulletNode and DamageNode.
 */
using System.Collections.Generic;

namespace EducationUI
{
    class GObjectStack
    {
        public static int HeroNodeId = 0;
        public static int EnemyNodeId = 1;
        public static int EnemyHealthNodeId = 2;
        public static int BulletNodeId = 3;
        public static int WeaponCountNodeId = 4;
        public static int DamageNodeId = 5;
        public static int WeaponEffectNodeId = 6;
        public static int WarningEffectNodeId = 7;
        public static int EffectNodeId = 8;
        public static int PetNodeId = 9;
        public static int ShieldCountNodeId = 10;
        public static int FoeRageCountNodeId = 11;
        public static int Max = 12;

        /// <summary>
        /// Every id from 0 to 11 has an entry; Max has none, so it is a bound rather than a key.
        /// </summary>
        public static Dictionary<int, string> Urls = new Dictionary<int, string>
        {
            {HeroNodeId, "ui://i5c3g3lsrtimtadj3x"},
            {EnemyNodeId, "ui://i5c3g3lsrtimtadj40"},
            {EnemyHealthNodeId, "ui://i5c3g3lsrtimtadj41"},
            {BulletNodeId, "ui://i5c3g3lsoss5tadj53"},
            {WeaponCountNodeId, "ui://i5c3g3lshu7dtadj6f"},
            {DamageNodeId, "ui://i5c3g3lse0iotadj58"},
            {WeaponEffectNodeId, "ui://i5c3g3lsheoatadj7a"},
            {WarningEffectNodeId, "ui://i5c3g3lspqzitadj8p"},
            {EffectNodeId, "ui://i5c3g3lsru6otadjbh"},
            {PetNodeId, "ui://i5c3g3lscsj3tadjbl"},
            {ShieldCountNodeId, "ui://i5c3g3lstpvgtadjdr"},
            {FoeRageCountNodeId, "ui://i5c3g3lsj8z4tadjea"},
        };
    }
}

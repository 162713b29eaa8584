/*
 * Takes a snapshot of the player's counts for props 10000 to 10009, the ConfigData.GOLD_ID prop
 * and ExtraWordCount. It reads them through the static DataManager.Player, which must already be
 * initialized. PlayerData fills one snapshot at level start. When a level is finished,
 * GetDifferenceValue subtracts that snapshot field by field from a new RecordData, and the
 * resulting fields become the level event parameters.
 */
using WordTown.Manager;

namespace WordTown.Data
{
    /// <summary>
    /// A plain class with public fields, so a new instance stays all zero until Init is called.
    /// </summary>
    public class RecordData
    {
        public int AbExchange;
        public int SlotMachine;
        public int Hint;
        public int PromptTopic;
        public int Shuffle;
        public int Gold;
        public int ExtraWord;
        public int AbExchangeDiscount;
        public int SlotMachineDiscount;
        public int HintDiscount;
        public int PromptTopicDiscount;
        public int ShuffleDiscount;

        public void Init()
        {
            // GetPropCount returns 0 for props the player never had. Note that Shuffle reads 10003
            // and PromptTopic reads 10004, which is not the same order as the field declarations.
            AbExchange = DataManager.Player.GetPropCount(10000);
            SlotMachine = DataManager.Player.GetPropCount(10001);
            Hint = DataManager.Player.GetPropCount(10002);
            Shuffle = DataManager.Player.GetPropCount(10003);
            PromptTopic = DataManager.Player.GetPropCount(10004);
            Gold = DataManager.Player.GetPropCount(ConfigData.GOLD_ID);
            ExtraWord = DataManager.Player.ExtraWordCount;
            AbExchangeDiscount = DataManager.Player.GetPropCount(10005);
            SlotMachineDiscount = DataManager.Player.GetPropCount(10006);
            HintDiscount = DataManager.Player.GetPropCount(10007);
            ShuffleDiscount = DataManager.Player.GetPropCount(10008);
            PromptTopicDiscount = DataManager.Player.GetPropCount(10009);
        }

        /// <summary>
        /// Changes this instance in place and leaves the argument unchanged, returning this to
        /// allow chaining. For example, a Hint of 4 here minus a Hint of 1 in the argument leaves
        /// Hint at 3.
        /// </summary>
        public RecordData GetDifferenceValue(RecordData InRecordData)
        {
            AbExchange -= InRecordData.AbExchange;
            SlotMachine -= InRecordData.SlotMachine;
            Hint -= InRecordData.Hint;
            Shuffle -= InRecordData.Shuffle;
            PromptTopic -= InRecordData.PromptTopic;
            Gold -= InRecordData.Gold;
            ExtraWord -= InRecordData.ExtraWord;
            AbExchangeDiscount -= InRecordData.AbExchangeDiscount;
            SlotMachineDiscount -= InRecordData.SlotMachineDiscount;
            HintDiscount -= InRecordData.HintDiscount;
            ShuffleDiscount -= InRecordData.ShuffleDiscount;
            PromptTopicDiscount -= InRecordData.PromptTopicDiscount;
            return this;
        }
    }
}

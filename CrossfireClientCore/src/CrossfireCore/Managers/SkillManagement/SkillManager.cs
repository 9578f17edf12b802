/*
 * Tracks skill levels and experience from the general stats messages. Each stat is first checked
 * against the skill range, and every other stat is ignored. The first message for a skill adds it,
 * and later ones update it in place, keeping the previous experience in OldValue. Skills live in a
 * dictionary keyed by stat code, which ClearData empties before reporting a Clear.
 */
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;

namespace CrossfireCore.Managers.SkillManagement
{
    public class Skill
    {
        public Int32 SkillID { get; set; }
        public Int32 Level { get; set; }
        public UInt64 Value { get; set; }
        public UInt64 OldValue { get; set; }
    }

    /// <summary>
    /// The player's skills, from the skill stats (level and experience).
    /// </summary>
    public class SkillManager : DataManager<Skill>
    {
        public SkillManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            Handler.Stats += Handler_Stats;
        }

        /// <summary>
        /// The stats from SKILLINFO on, one per skill (CS_NUM_SKILLS).
        /// </summary>
        private const Int32 NumberOfSkills = 50;

        private readonly Dictionary<Int32, Skill> _Skills = new Dictionary<Int32, Skill>();

        protected override void ClearData()
        {
            _Skills.Clear();
            OnDataChanged(DataModificationTypes.Clear, null);
        }

        private void Handler_Stats(Object sender, MessageHandler.StatEventArgs e)
        {
            var id = (Int32)e.Stat;
            // With SKILLINFO at 140 and 50 skills, codes 140 to 189 pass; 190, or an ordinary stat
            // such as HP (1), returns here.
            if (id < (Int32)CharacterStats.SKILLINFO || id >= (Int32)CharacterStats.SKILLINFO + NumberOfSkills)
            {
                return;
            }

            if (!_Skills.TryGetValue(id, out var skill))
            {
                // SkillID is the stat code itself, so the first skill has SkillID 140. OldValue
                // starts equal to Value, so the first gain is zero.
                skill = _Skills[id] = new Skill() { SkillID = id, Level = e.SkillLevel, Value = e.SkillExperience, OldValue = e.SkillExperience };
                OnDataChanged(DataModificationTypes.Add, skill);
                return;
            }

            // Saved before Value is overwritten: if 1200 is followed by 1500, Value minus OldValue
            // gives 300.
            skill.OldValue = skill.Value;
            skill.Level = e.SkillLevel;
            skill.Value = e.SkillExperience;
            OnDataChanged(DataModificationTypes.Update, skill);
        }
    }
}

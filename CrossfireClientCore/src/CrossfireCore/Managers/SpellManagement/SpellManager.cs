/*
 * Mirrors the player's spell list from the server's spell messages. A begin and an end
 * notification bracket each batch of added spells, and each add copies every field of its message
 * into a new Spell. Deletes and updates find the stored spell by its tag. Updates are partial: the
 * message's flag byte says which of mana, grace and damage it carries, and only those values are
 * written and reported.
 */
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CrossfireCore.Managers.SpellManagement
{
    public class Spell
    {
        public UInt32 SpellTag { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public Int16 Level { get; set; }
        public Int16 CastingTime { get; set; }
        public Int16 Mana { get; set; }
        public Int16 Grace { get; set; }
        public Int16 Damage { get; set; }
        public Int32 Skill { get; set; }
        public UInt32 Path { get; set; }
        public Int32 Face { get; set; }
        public Byte Usage { get; set; }
    }

    /// <summary>
    /// The player's spells from addspell, updspell and delspell.
    /// </summary>
    public class SpellManager : DataListManager<Spell>
    {
        public SpellManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            Handler.BeginAddSpell += (s, e) => OnDataChanged(DataModificationTypes.BeginUpdate, null);
            Handler.AddSpell += Handler_AddSpell;
            Handler.EndAddSpell += (s, e) => OnDataChanged(DataModificationTypes.EndUpdate, null);
            Handler.UpdateSpell += Handler_UpdateSpell;
            // For a tag not in the list, FirstOrDefault yields null, and that null is what
            // RemoveData receives.
            Handler.DeleteSpell += (s, e) => RemoveData(DataList.FirstOrDefault(x => x.SpellTag == e.SpellTag));
        }

        private void Handler_AddSpell(Object sender, MessageHandler.AddSpellEventArgs e)
        {
            AddData(new Spell()
            {
                SpellTag = e.SpellTag,
                Name = e.Name,
                Description = e.Description,
                Level = e.Level,
                CastingTime = e.CastingTime,
                Mana = e.Mana,
                Grace = e.Grace,
                Damage = e.Damage,
                Skill = e.Skill,
                Path = e.Path,
                Face = e.Face,
                Usage = e.Usage,
            });
        }

        private void Handler_UpdateSpell(Object sender, MessageHandler.UpdateSpellEventArgs e)
        {
            // An update whose tag matches no stored spell is ignored.
            var spell = DataList.FirstOrDefault(x => x.SpellTag == e.SpellTag);
            if (spell == null)
            {
                return;
            }

            // Gathers the names of the properties changed. With flags Mana|Damage (0x05), it holds
            // Mana and Damage, and Grace keeps its old value.
            var updated = new List<String>();
            if (e.UpdateFlags.HasFlag(SpellUpdateTypes.Mana))
            {
                spell.Mana = e.Mana;
                updated.Add(nameof(Spell.Mana));
            }
            if (e.UpdateFlags.HasFlag(SpellUpdateTypes.Grace))
            {
                spell.Grace = e.Grace;
                updated.Add(nameof(Spell.Grace));
            }
            if (e.UpdateFlags.HasFlag(SpellUpdateTypes.Damage))
            {
                spell.Damage = e.Damage;
                updated.Add(nameof(Spell.Damage));
            }
            // Raised even when no flag is set, in which case the list of changed properties is
            // empty.
            OnDataChanged(DataModificationTypes.Update, spell, updated);
        }
    }
}

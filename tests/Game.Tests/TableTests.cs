/*
 * Loads each game table from the files the game ships and checks that they fit together. It
 * expects a version string, more than one player row, game and tutorial texts, seven skill types
 * and a row for every tower type. It also expects two episodes whose stages have waves on all
 * three difficulties, Hell waves whose monsters exist, and the stage-select text indexes the
 * detail needs. It needs no scene, so it does not derive from HostTest.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class TableTests
{
    /// <summary>
    /// Indexes are read as text that may carry a decimal part, such as "3.0"; parsing as a double
    /// and casting keeps only the whole part.
    /// </summary>
    static int Int(string text) { return (int)double.Parse(text); }

    [Fact]
    public void EveryTableLoadsFromTheShippedFilesWithTheRowsTheGameNeeds()
    {
        GameData game = new GameData(); game.Load();
        MonsterList monsters = new MonsterList(); monsters.Load();
        PlayerTable players = new PlayerTable(); players.Load();
        SkillList skills = new SkillList(); skills.Load();
        TowerList towers = new TowerList(); towers.Load();
        StageList stages = new StageList(); stages.Load();
        WaveList normal = new WaveList(); normal.Load();
        WaveList_Hard hard = new WaveList_Hard(); hard.Load();
        WaveList_Hell hell = new WaveList_Hell(); hell.Load();
        TextGame textGame = new TextGame(); textGame.Load();
        TextTutorial textTutorial = new TextTutorial(); textTutorial.Load();
        TextStageSelect textStage = new TextStageSelect(); textStage.Load();

        Assert.False(string.IsNullOrEmpty(game.Get(0).cVersion));
        Assert.True(1 < players.GetSize());
        Assert.True(0 < textGame.GetSize() && 0 < textTutorial.GetSize());

        // every skill type, every tower type
        Assert.Equal(7, Enumerable.Range(0, skills.GetSize()).Select(i => skills.GetType(i)).Distinct().Count());
        HashSet<string> towerTypes = new HashSet<string>(Enumerable.Range(0, towers.GetSize()).Select(i => towers.Get(i).cType));
        foreach (eTowerType type in System.Enum.GetValues(typeof(eTowerType)))
        {
            // Error is exempt; every other enum value must appear as some row's cType, matched by
            // the value's name, which also serves as the failure message.
            Assert.True(eTowerType.Error == type || towerTypes.Contains(type.ToString()), type.ToString());
        }

        // two episodes; every stage has waves in all three difficulties, of monsters that exist
        Assert.Equal(2, Enumerable.Range(0, stages.GetSize()).Select(i => stages.GetEpisode(i)).Distinct().Count());
        HashSet<string> names = new HashSet<string>(Enumerable.Range(0, monsters.GetSize()).Select(i => monsters.GetNameE(i)));
        for (int ii = 0; ii < stages.GetSize(); ++ii)
        {
            string ep = stages.GetEpisode(ii), st = stages.GetStage(ii);
            // Rows are matched on the episode and stage strings exactly as the stage list holds
            // them, so each stage needs at least one wave row per difficulty.
            Assert.Contains(Enumerable.Range(0, normal.GetSize()), i => normal.GetEpisode(i) == ep && normal.GetStage(i) == st);
            Assert.Contains(Enumerable.Range(0, hard.GetSize()), i => hard.GetEpisode(i) == ep && hard.GetStage(i) == st);
            Assert.Contains(Enumerable.Range(0, hell.GetSize()), i => hell.GetEpisode(i) == ep && hell.GetStage(i) == st);
        }
        for (int ii = 0; ii < hell.GetSize(); ++ii)
        {
            // Only Hell's three mob columns are checked against the monsters' English names; an
            // empty cell passes.
            foreach (string mob in new[] { hell.GetMob1(ii), hell.GetMob2(ii), hell.GetMob3(ii) })
            {
                Assert.True(cUtility.IsEmptyXMLString(mob) || names.Contains(mob), mob);
            }
        }
        // Guards the emptiness check used above: a numeric text such as 10.0 does not count as
        // empty.
        Assert.False(cUtility.IsEmptyXMLString("10.0"));

        // the continue texts that StageDetailUI looks up by index
        List<int> indexes = Enumerable.Range(0, textStage.GetSize()).Select(i => Int(textStage.GetIndex(i))).ToList();
        // These three indexes are the continue texts the stage detail looks up, so each must have
        // a row.
        Assert.Contains((int)TXTIDSTAGESELECT.CONTINUE_EXIST, indexes);
        Assert.Contains((int)TXTIDSTAGESELECT.CONTINUE_MSG, indexes);
        Assert.Contains((int)TXTIDSTAGESELECT.REMOVE_CONTINUE_MSG, indexes);
    }
}

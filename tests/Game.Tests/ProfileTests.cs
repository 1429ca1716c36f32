/*
 * Drives the settings and profile windows through PlayerSession. Each change is checked in the
 * printout and again after a restart on the same save folder. Some tests first edit the save
 * between runs, while no player process is running, to reach a state such as a set resource or a
 * passed chapter.
 */
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Settings and profile: the main screen's user node opens SettingWindow (name, avatar, music / sound /
    /// vibration switches), its info button GoodEvilInfoWindow; RateWindow comes through PopupManager's RateShow option.
    /// </summary>
    public class ProfileTests
    {
        [Fact]
        public void ANewNameIsShownOnTheMainScreenAndKept()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // "type userNameLabel" followed by text fills the name field, and freeBtn submits
                // it.
                session.Run("wait 3", "tap userNode", "wait 1", "tap userNameBtn", "wait 1",
                    "tap modifiedUserNameNode", "type userNameLabel 张三丰", "tap freeBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                // The rename window is gone once the name is taken.
                Assert.DoesNotContain("(ModifiedNameWindow)", session.output);
                Assert.Contains("nickNameLabel (GTextField) \"张三丰\"", session.output);

                // A new Run starts a fresh player on the same save, so the name must come from the
                // save.
                session.Run("wait 3", "show");
                Assert.Contains("nickNameLabel (GTextField) \"张三丰\"", session.output);
            }
        }

        [Fact]
        public void AnEmptyOrTooLongNameIsRefused()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // empty: nothing happens; longer than 20 UTF-8 bytes (7 Chinese characters): the code's notice
                session.Run("wait 3", "tap userNode", "wait 1", "tap userNameBtn", "wait 1",
                    "type userNameLabel", "tap freeBtn", "wait 1", "show",
                    "type userNameLabel 张三丰张三丰张", "tap freeBtn", "wait 0.1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                // Both refusals leave the rename window open.
                Assert.Contains("(ModifiedNameWindow)", session.output);
                Assert.Contains("titleLabel (GRichTextField) \"名称过长,不能超过5个字符\"", session.output);
                // The main screen still shows the name the player started with, matched by its
                // prefix and digits.
                Assert.Matches("nickNameLabel \\(GTextField\\) \"练武奇才\\d+\"", session.output);
                // The save's modifiedShowName flag stays false, so neither attempt was recorded.
                Assert.False((bool)SaveFile.Read(session, "userBase")["modifiedShowName"]);
            }
        }

        [Fact]
        public void AChosenAvatarIsShownAndKept()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // list[2] is the third cell, whose icon is PlayerIcon3; okBtn confirms the choice.
                session.Run("wait 3", "tap userNode", "wait 1", "tap avatarBtn", "wait 1", "tap list[2]", "tap okBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.DoesNotContain("(ModifiedAvatarWindow)", session.output);
                Assert.Contains("<ui://EducationUI/PlayerIcon3>", session.output);

                session.Run("wait 3", "tap userNode", "wait 1", "show");
                // After the restart, the first icon no longer shows in the settings printout, only
                // the chosen one.
                Assert.DoesNotContain("<ui://EducationUI/PlayerIcon1>", session.output);
                Assert.Contains("<ui://EducationUI/PlayerIcon3>", session.output);
            }
        }

        [Fact]
        public void SoundSwitchesAreKeptAfterARestart()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 3", "tap userNode", "wait 1", "show");
                // Page reads the button controller's page on the first line named musicBtn; on a
                // new save all three switches are on down.
                Assert.Equal("down", session.Page("musicBtn", "button"));
                Assert.Equal("down", session.Page("soundBtn", "button"));
                Assert.Equal("down", session.Page("vibrationBtn", "button"));

                // One tap each switches all three to up.
                session.Run("wait 3", "tap userNode", "wait 1", "tap musicBtn", "tap soundBtn", "tap vibrationBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Equal("up", session.Page("musicBtn", "button"));
                Assert.Equal("up", session.Page("vibrationBtn", "button"));

                // The third start reads the switches back from the save, including soundBtn, which
                // the second run did not check.
                session.Run("wait 3", "tap userNode", "wait 1", "show");
                Assert.Equal("up", session.Page("musicBtn", "button"));
                Assert.Equal("up", session.Page("soundBtn", "button"));
                Assert.Equal("up", session.Page("vibrationBtn", "button"));
            }
        }

        [Fact]
        public void GoodEvilInfoShowsThePlayersSideAndItsEffects()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // The first run creates the save, so its resource file can be read and edited
                // before the next start.
                session.Run("wait 2");
                JsonNode resource = SaveFile.Read(session, "resource");
                // Resource 5 set to 3 is what goodevilLabel then shows.
                resource["main"]["5"] = JsonNode.Parse("{\"id\":5,\"count\":3}");
                SaveFile.Write(session, "resource", resource);
                session.Run("wait 3", "tap userNode/infoBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Contains("goodevilLabel (GTextField) \"3\"", session.output);
                // goodevil.json: values from 1 up are 正道, with its effects' description
                Assert.Contains("(GoodEvilInfoWindow)", session.output);
                Assert.Contains("titleLabel (GTextField) \"正道\"", session.output);
                Assert.Contains("effectDescLabel (GRichTextField) \"行侠仗义，扶危济困。\"", session.output);
            }
        }

        [Fact]
        public void TheRateWindowOpensOnceChapterOneIsPassed()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 2");
                Assert.DoesNotContain("(RateWindow)", session.output);
                // a save past chapter 1, its guides done: the main screen sets the RateShow option, which opens RateWindow
                SaveFile.Write(session, "chapter", JsonNode.Parse("{\"chapterId\":2,\"stageIndex\":0}"));
                // Each entry of the guide save is marked complete, whatever guides it holds.
                JsonNode guides = SaveFile.Read(session, "guide");
                foreach (var guide in guides.AsObject()) guide.Value["complete"] = true;
                SaveFile.Write(session, "guide", guides);
                // This start is the first on the edited save, so the RateWindow check sees its
                // effect.
                session.Run("wait 3", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Contains("(RateWindow)", session.output);

                // shown once: the next start does not ask again (until past chapter 3)
                session.Run("wait 3", "show");
                // Output holds only this start's printout, so the window is checked on this start
                // alone.
                Assert.DoesNotContain("(RateWindow)", session.output);
            }
        }
    }
}

/*
 * Checks that GetOpdParameterName gives a distinct text for every combination. For the remote
 * control, that is each field with each key and press event; for the scene controller, each field
 * with each scene number. The texts come from the English file loaded by
 * TestSupport.OpenConfiguration. Names are collected in a HashSet, so any two combinations giving
 * the same text would bring its count below the number of combinations.
 */
using System.Collections.Generic;
using Xunit;

namespace bravoRix.Tests
{
    /// <summary>
    /// Parameter names key a block's parameter collection, so the shipped texts must give each
    /// field its own name.
    /// </summary>
    public class ParameterNameTests
    {
        [Fact]
        public void RemoteControlGetsOneNamePerKeyEventAndField()
        {
            // The names are built from loaded language texts, so the configuration must be opened
            // first.
            TestSupport.OpenConfiguration();
            string[] fields =
            {
                Declarations.OpdParameterNameKeyRemoteControllerSwitchValue,
                Declarations.OpdParameterNameKeyRemoteControllerSwitchState,
                Declarations.OpdParameterNameKeyRemoteControllerRcSettingFunction,
                Declarations.OpdParameterNameKeyRemoteControllerRcSettingValue,
                Declarations.OpdParameterNameKeyRemoteControllerRcSettingRotationValue
            };
            string[] keys = { Declarations.OpdParameterNameKeyRemoteControllerKeyUp, Declarations.OpdParameterNameKeyRemoteControllerKeyDown };
            string[] events =
            {
                Declarations.OpdParameterNameKeyRemoteControllerShortPressEvent,
                Declarations.OpdParameterNameKeyRemoteControllerLongPressEvent,
                Declarations.OpdParameterNameKeyRemoteControllerReleasePressEvent
            };
            HashSet<string> names = new HashSet<string>();

            foreach (string key in keys)
            {
                foreach (string eventKey in events)
                {
                    foreach (string field in fields)
                    {
                        // The key and the event are first turned into their own names, then passed
                        // as arguments into the field's text. No result may still contain
                        // ParameterName.
                        string name = Declarations.GetOpdParameterName(field, Declarations.GetOpdParameterName(key), Declarations.GetOpdParameterName(eventKey));
                        Assert.DoesNotContain("ParameterName", name);
                        names.Add(name);
                    }
                }
            }

            // 2 keys times 3 events times 5 fields gives 30 combinations, and all of them must
            // differ.
            Assert.Equal(30, names.Count);
        }

        [Fact]
        public void SceneControllerGetsOneNamePerSceneAndField()
        {
            TestSupport.OpenConfiguration();
            string[] fields =
            {
                Declarations.OpdParameterNameKeySeneControllerUCPTsceneConfigSzeneNumber,
                Declarations.OpdParameterNameKeySeneControllerUCPTsceneConfigSwitchValue,
                Declarations.OpdParameterNameKeySeneControllerUCPTsceneConfigSwitchState,
                Declarations.OpdParameterNameKeySeneControllerUCPTsceneConfigRcSettingFunction,
                Declarations.OpdParameterNameKeySeneControllerUCPTsceneConfigRcSettingValue,
                Declarations.OpdParameterNameKeySeneControllerUCPTsceneConfigRotationValue
            };
            HashSet<string> names = new HashSet<string>();

            // Scenes run from 1 to 8, and the number is passed straight into the field's text.
            for (int scene = 1; scene <= 8; scene++)
            {
                foreach (string field in fields)
                {
                    names.Add(Declarations.GetOpdParameterName(field, scene));
                }
            }

            // 8 scenes times 6 fields gives 48.
            Assert.Equal(48, names.Count);
        }
    }
}

public class PlayRulesTests : GameTest {}

/*
 * Defines a task that checks a rabbit against two of its stats and returns narration with the
 * rabbit's names filled in. Each static generator builds one of five tasks, fixing its type, its
 * stat pair and its texts for start, full success, partial success, failure and an impossible
 * attempt. TestRabbit picks the impossible text when either stat is below 30. Otherwise it rolls
 * once per stat, chooses the text by the number of successes, and reports that count through its
 * out parameter.
 */
using UnityEngine;

[System.Serializable]
public class Test
{
	public TestType testType;
	public StatType firstTest;
	public StatType secondTest;

	/// <summary>
	/// TextStart is the instruction given when the task is assigned; TestRabbit does not read it.
	/// </summary>
	public string TextStart;
	public string TextSuccess;
	public string TextPartSuccess;
	public string TextFail;
	public string TextImpossible;

	/// <summary>
	/// Tests the rabbit.
	/// </summary>
	/// <returns>String representing test outcome.</returns>
	/// <param name="r">The Rabbit being tested.</param>
	/// <param name="successes">A value from -1 to 2. Represents outcome of test rolls numerically.</param>
	public string TestRabbit( Rabbit r, out int successes )
	{
		// -1 is the count reported when the rabbit is too weak to attempt the test.
		successes = -1;
		// Stats is indexed by the StatType's integer value. A stat under 30 rules the test out
		// before any roll is made.
		if ( r.Stats[ (int)this.firstTest ] < 30 )
		{
			// ApplyNames replaces every # with the given name and every % with the family name.
			return RabbitManager.ApplyNames( this.TextImpossible, r );
		}
		if ( r.Stats[ (int)this.secondTest ] < 30 )
		{
			return RabbitManager.ApplyNames( this.TextImpossible, r );
		}

		successes = 0;
		// Each roll runs from 1 to 100 and succeeds when it is below the stat. A stat of 30 passes
		// on rolls 1 to 29, a 29% chance, and a stat of 100 passes on 99 rolls in 100. The two
		// rolls give a count of 0, 1 or 2.
		if ( UnityEngine.Random.Range( 0, 100 ) + 1 < r.Stats[ (int)this.firstTest ] ) { successes++; }
		if ( UnityEngine.Random.Range( 0, 100 ) + 1 < r.Stats[ (int)this.secondTest ] ) { successes++; }

		switch( successes )
		{
		case 0:
			return RabbitManager.ApplyNames( this.TextFail, r );
		case 1:
			return RabbitManager.ApplyNames( this.TextPartSuccess, r );
		case 2:
			return RabbitManager.ApplyNames( this.TextSuccess, r );
		}

		return RabbitManager.ApplyNames( "Error computing successes", r );
	}



	/// <summary>
	/// Pairs planning with leadership. The texts use # and % as name placeholders, which are filled
	/// in when TestRabbit chooses a result.
	/// </summary>
	public static Test GenerateGrowthTest()
	{
		Test test = new Test();
		test.testType = TestType.GROWTH;
		test.firstTest = StatType.PLANNING;
		test.secondTest = StatType.LEADERSHIP;

		test.TextStart = "I would like for you four to organize a building project in the city, one that will benefit the rabbitdom and its rabbits.";
		test.TextSuccess = "It looks like #'s building project is really going to help the rabbitdom.";
		test.TextPartSuccess = "# % started a building project, but couldn't quite get it organized. Whether it was the rabbits or the project that # couldn't manage, I shan't have an idea.";
		test.TextFail = "I think, but I'm not certain, that # just started building all alone. I needn't tell you what a terrible idea it was.";
		test.TextImpossible = "I am afraid that # % did not attempt the test at all. At least, not that I can discern.";
		return test;
	}

	/// <summary>
	/// Pairs kindness with wisdom.
	/// </summary>
	public static Test GenerateJudgmentTest()
	{
		Test test = new Test();
		test.testType = TestType.JUDGMENT;
		test.firstTest = StatType.KINDNESS;
		test.secondTest = StatType.WISDOM;

		test.TextStart = "Go to the constabulary and preside over cases that need judging. You will need to be smart, but fair to your fellow rabbits.";
		test.TextSuccess = "I heard from the constable that # insightfully decided a number of cases, and kept a fair mind about them.";
		test.TextPartSuccess = "The constable mentioned that # % did alright, but sometimes the judgments came out wrong. Perhaps # is not as fair or astute as we thought.";
		test.TextFail = "The report from the constabulary was that after a few cases, they threw # out. Fortunately, we aren't acting on any of these judgments without further investigation.";
		test.TextImpossible = "When I asked the constabulary about # %, they said that they had no record of the rabbit presiding.";
		return test;
	}

	/// <summary>
	/// Pairs planning with wisdom.
	/// </summary>
	public static Test GenerateQuestTest()
	{
		Test test = new Test();
		test.testType = TestType.QUEST;
		test.firstTest = StatType.PLANNING;
		test.secondTest = StatType.WISDOM;

		test.TextStart = "I would like for you to venture out and collect a treasure for the rabbitdom. Ask the scholars for a suitable treasure, and plan your trip carefully.";
		test.TextSuccess = "Your Majesty, # % has presented us with this trinket, which will surely help the rabbitdom greatly!";
		test.TextPartSuccess = "# here has delivered to us some coins. This is mere recourse for someone who did not have a successful journey, but at least # thought ahead.";
		test.TextFail = "Though seen leaving the rabbitdom, # % approaches us empty handed.";
		test.TextImpossible = "We thought that # had gotten lost in the nearby forest, but apparetnly # never even left!";
		return test;
	}

	/// <summary>
	/// Pairs courage with leadership.
	/// </summary>
	public static Test GenerateCommandTest()
	{
		Test test = new Test();
		test.testType = TestType.COMMAND;
		test.firstTest = StatType.COURAGE;
		test.secondTest = StatType.LEADERSHIP;

		test.TextStart = "The neighboring hares have asked for help with their foxes. Each of you take some rabbits and help protect them.";
		test.TextSuccess = "Apparently, # % received a medal from the hare's own queen. And none of #'s rabbits were injured!";
		test.TextPartSuccess = "# led some rabbits and took some losses, but the hares were thankful for the help. Still a braver, more commanding rabbit would have fared better.";
		test.TextFail = "Your majesty, it pains me to report that none of #'s rabbits survived. A terrible situation. Be careful with who you send out to battle.";
		test.TextImpossible = "The hare's are quite cross with us for not sending enough rabbits. It appears that # % never went.";
		return test;
	}

	/// <summary>
	/// Pairs kindness with courage. Across the five generators, each stat named appears in exactly
	/// two tests.
	/// </summary>
	public static Test GenerateEmpathyTest()
	{
		Test test = new Test();
		test.testType = TestType.EMPATHY;
		test.firstTest = StatType.KINDNESS;
		test.secondTest = StatType.COURAGE;

		test.TextStart = "I am sorry to say that there are some rabbits worse off than others. Go to them and see to their needs. It will be hard, but rewarding.";
		test.TextSuccess = "Many people have come forth telling me how much # % has helped them with their hardships.";
		test.TextPartSuccess = "# means well, perhaps, but this rabbit just didn't quite connect with people. Maybe # drives others off, or can't stand seeing so much hardship.";
		test.TextFail = "Surprising news, # % was taken in by the constabulary while trying to perform your task! No one was hurt, and we've explained the situation, but it is quite embarassing.";
		test.TextImpossible = "It seems audacious, but it appears that # just went home after receiving your task.";
		return test;
	}

}

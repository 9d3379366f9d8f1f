// Rules of SerializeHelper: a type from a foreign assembly is refused on load.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

public class RuleSaveTests : TestBase
{
	const string Key = "RuleTest";

	[Serializable]
	public class Foreign { public int Value = 7; }

	[Theory]
	[InlineData("object")]
	[InlineData("generic argument")]
	public void ATypeFromAnotherAssemblyIsRefused(string shape)
	{
		Boot();
		// a comparer holds no instance of the foreign type: only its generic argument refuses it
		object value = shape == "object" ? new Foreign() : (object)EqualityComparer<Foreign>.Default;
		SerializeHelper.Serialize(Key, value);
		Assert.Throws<SerializationException>(() => SerializeHelper.Deserialize<object>(Key));
	}
}

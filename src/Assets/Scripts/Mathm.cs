using UnityEngine;

// Maths helpers.
public static class Mathm
{
	// count different numbers from min..max (both included), like cards drawn from a deck.
	public static int[] GetRandomCard(int min, int max, int count)
	{
		int[] deck = new int[max - min + 1];
		for (int i = 0; i < deck.Length; i++) deck[i] = min + i;
		count = Mathf.Min(count, deck.Length);
		int[] card = new int[count];
		for (int i = 0; i < count; i++) {
			int j = Random.Range(i, deck.Length);	// draw one of those left
			card[i] = deck[j];
			deck[j] = deck[i];
		}
		return card;
	}
}

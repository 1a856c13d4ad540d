namespace ru.evrevex.utils {

	// Утилиты
	public static class U {

		public static string ToString(int[] array) {
			return DemoDebug.DebugArray(array);
		}
	}
}

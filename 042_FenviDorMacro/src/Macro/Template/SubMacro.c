/* A new sub-macro: functions that macros call. For example:
   int add(int a, int b) { return a + b; } */

/* A new macro. Its statements run each time the macro is called: the compiler makes them the body of the
   macro's entry, void Macro_main(void). Addresses are read and written through the aliases the macro declares,
   for example:
   @result@ = @left@ + @right@;
*/

/* A new macro. Its code runs each time the macro is called; addresses are read and written through the
   aliases it declares, for example: @result@ = @left@ + @right@; */

#Tavolo Quadro
tavoli/tavolo_quadro
Tavolo allungabile
Rovere naturale
$tavolo_quadro.jpg

https://www.azienda.example/
https://facebook.example/azienda
mailto:info@azienda.example
tel:+390000000000
http://127.0.0.1:8080/produttore_associato/negozi/mappa.html?centro=
raggio=50
&vista=elenco
https://linkedin.example/azienda
http://127.0.0.1:8080/produttore_associato/video/azienda.mp4
azienda.mp4
http://127.0.0.1:8080/produttore_associato/video/index.html
#valore_scala 1000
&negozi
Negozio Centro;Via Roma 1;45.07;7.68
Negozio Nord;Corso Milano 20;45.46;9.19
